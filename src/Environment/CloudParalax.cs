/*
 * Scrolls cloud layers left each frame at speeds that grow with their index, and wraps each layer
 * back to x = 0 once it passes -18.28.
 */
using UnityEngine;

public class CloudParalax : MonoBehaviour
{
    public GameObject[] layers;

    void Update()
    {
        for (int LI = 0; LI < layers.Length; LI++)
        {
            // The step is per frame: layer 0 moves 0.0005 and layer 2 moves 0.0015, so the later
            // array entries scroll faster.
            layers[LI].transform.Translate(Vector2.right * -0.0005f * (LI + 1));

            if (layers[LI].transform.position.x < -18.28f)
            {
                layers[LI].transform.position = new Vector2(0, layers[LI].transform.position.y);
            }
        }


    }

    public void resetBackgrounds()
    {
        for (int LI = 0; LI < layers.Length; LI++)
        {
            // Gives each layer a random start inside the same 0 to -18.28 span used for wrapping.
            layers[LI].transform.position = new Vector2(UnityEngine.Random.Range(0, -18.28f), layers[LI].transform.position.y);
        }
    }
}
