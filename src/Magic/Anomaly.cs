/*
 * Runs a floating anomaly that Activate shows at a given point. It rises to (0, 3, -1) over about
 * four seconds while its box spins randomly. At the top it starts jittering sideways, and ten
 * seconds later it plays a magic explosion and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Anomaly : MonoBehaviour
{
    public GameObject box;

    private Vector3 startPos = new Vector3(0f, 0f, -1f);

    private bool nowActive;
    private float t;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The integer Random.Range gives -5 to 4 degrees per axis each frame, so the box tumbles
        // erratically.
        box.transform.Rotate(new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), Random.Range(-5, 5)), Space.Self);
        if (nowActive)
        {
            transform.position = Vector3.Lerp(startPos, new Vector3(0f, 3f, -1f), t);

            if (t > 1)
            {
                t = 0f;
                nowActive = false;

                StartCoroutine(removeDelay());
                StartCoroutine(movement());
            }
            else
            {
                // At 0.25 per second, t passes 1 after about 4 seconds.
                t += 0.25f * Time.deltaTime;
            }
        }
    }

    IEnumerator removeDelay()
    {
        yield return new WaitForSeconds(10);
        GameCont.FX("MagicExplosion", transform.position);
        gameObject.SetActive(false);
    }

    IEnumerator movement()
    {
        // Sets an absolute x between -0.5 and 0.5, around the rise's end point at x = 0, keeping
        // the current y.
        transform.position = new Vector3(Random.Range(-0.5f, 0.5f), transform.position.y, transform.position.z);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.75f));
        StartCoroutine(movement());
    }

    public void Activate(Vector2 pos)
    {
        gameObject.SetActive(true);
        // Assigning a Vector2 sets startPos.z to 0, so during the rise z lerps from 0 to -1.
        startPos = pos;
        transform.position = new Vector3(startPos.x, startPos.y, -1f);
        nowActive = true;
    }
}
