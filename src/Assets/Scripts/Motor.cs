/*
 * Spends a shared fuel value to push and spin the parent Rigidbody2D while playing two particle
 * effects; EngineOff only stops the effects.
 */
using UnityEngine;

public class Motor : MonoBehaviour
{
    public ParticleSystem PSGas;
    public ParticleSystem PSSplash;

    /// <summary>
    /// Static, so every Motor shares one fuel pool; at -1, EngineOn does nothing until something
    /// raises it above zero.
    /// </summary>
    public static float gas = -1f;

    public void EngineOn()
    {
        if (gas > 0)
        {
            if (!PSGas.isPlaying)
            {
                PSGas.Play();
            }
            if (!PSSplash.isPlaying)
            {
                PSSplash.Play();
            }

            transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(12, 0));

            transform.parent.GetComponent<Rigidbody2D>().AddTorque(25.0f);

            // Fuel drops per call, not per second: gas of 1 lasts 20 calls.
            gas -= 0.05f;
        }
    }

    public void EngineOff()
    {
        if (PSGas.isPlaying)
        {
            PSGas.Stop();
        }
        if (PSSplash.isPlaying)
        {
            PSSplash.Stop();
        }
    }
}
