/*
 * Moves a flying drone straight across the screen, leaning it 20 degrees towards its side of
 * travel, and fades a shared "Drones" audio source in as it enters and out once it passes the
 * screen edge. Volume comes from a lerp driven by t, which both the entry fade and the exit fade
 * restart. Half of the drones also drop a floppy item 2.5 seconds after they start, and each one
 * destroys itself once it is 20 units off centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneController : MonoBehaviour
{
    public int direction;

    private float speed;

    private AudioSource AS;
    private float maxVolume = 0.5f;

    float changingVolume;
    float minVolume;
    bool switchOff;
    float t;

    void Start()
    {
        AS = GameObject.Find("Drones").GetComponent<AudioSource>();
        AS.Play();

        // Units per frame, not scaled by Time.deltaTime, so the actual speed depends on frame
        // rate.
        speed = Random.Range(0.05f, 0.15f);
        if (direction == 0)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 20));
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, -20));
        }

        // The int overload excludes its upper bound, so this returns 0 or 1, giving an even chance
        // of a drop.
        if (Random.Range(0, 2) == 1)
        {
            StartCoroutine(DropDisk());
        }
    }

    void Update()
    {
        if (direction == 0)
        {
            transform.position += new Vector3(-speed, 0, 0);

            if (transform.position.x < -9)
            {
                // The switchOff guard makes the fade-out start once only, because the drone keeps
                // moving past -9 for many frames.
                if (!switchOff)
                {
                    switchOff = true;
                    t = 0;
                    maxVolume = 0;
                    minVolume = 0.5f;
                }
                    
            }
        }
        else
        {
            transform.position += new Vector3(speed, 0, 0);

            if (transform.position.x > 9)
            {
                if (!switchOff)
                {
                    switchOff = true;
                    t = 0;
                    maxVolume = 0;
                    minVolume = 0.5f;
                }
            }
        }

        // The volume set here is the one lerped on the previous frame. Mathf.Lerp clamps t to 1,
        // so fading from 0 to 0.5 takes one second and the cap at 5 only stops t from growing.
        AS.volume = changingVolume;
        changingVolume = Mathf.Lerp(minVolume, maxVolume, t);
        if (t < 5)
        {
            t += 1.0f * Time.deltaTime;
        }

        if (transform.position.x < -20 || transform.position.x > 20)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator DropDisk()
    {
        yield return new WaitForSeconds(2.5f);
        if (gameObject != null)
        {
            GameObject g = Instantiate(Resources.Load("Items/Floppy") as GameObject);
            g.transform.position = transform.position;
            g.transform.SetParent(GameObject.Find("LevelLayer").transform);
        }
    }
}
