/*
 * Animates a perched bird that blinks between two idle frames until a player, a drone or another
 * flying bird enters its trigger. It then plays a wing sound and particles, becomes a dynamic body
 * pushed away and upward, loops its flap frames and destroys itself after five seconds. Because a
 * flying bird also scares others, one disturbance can set off a whole flock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour
{
    public Sprite[] frames;
    public Sprite[] flapFrames;

    public ParticleSystem PS;

    private SpriteRenderer SR;

    public bool flying = false;

    private int flapCount = 0;

    // Use this for initialization
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        StartCoroutine(idle());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The integer overload of Random.Range excludes its maximum, so the first frame shows for 1 to
    /// 4 whole seconds; the loop restarts itself only while flying is false.
    /// </summary>
    IEnumerator idle()
    {
        SR.sprite = frames[0];
        yield return new WaitForSeconds(Random.Range(1, 5));
        SR.sprite = frames[1];
        yield return new WaitForSeconds(Random.Range(0.25f, 1));

        if (!flying)
            StartCoroutine(idle());
    }

    IEnumerator flapping()
    {
        StopCoroutine(idle());
        SR.sprite = flapFrames[flapCount];
        yield return new WaitForSeconds(0.05f);

        // Wraps to frame 0 after the last flap frame, so with four frames the order is 0,1,2,3,0,
        // advancing every 0.05 s.
        if (flapCount >= flapFrames.Length - 1)
            flapCount = 0;
        else
            flapCount++;

        StartCoroutine(flapping());
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!flying)
        {
            if (col.GetComponent<PlayerController>())
                FlyAway(col.transform.position);

            if (col.GetComponent<DroneController>())
                FlyAway(col.transform.position);

            // Only a bird that is already flying passes the scare on, which spreads a flight
            // through neighbouring birds.
            if (col.GetComponent<Bird>() && col.GetComponent<Bird>().flying)
                FlyAway(col.transform.position);
        }
    }

    void FlyAway(Vector3 colPos)
    {
        AudioSource sound = GameObject.Find("Wings").GetComponent<AudioSource>();
        sound.pitch = Random.Range(0.75f, 1.75f);
        sound.Play();

        PS.Play();

        flying = true;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        // The force points from the intruder to a point 5 units above the bird, then is flipped
        // and scaled; an intruder at the bird's own position gives (0,-5)*-50 = (0,250), straight
        // up.
        GetComponent<Rigidbody2D>().AddForce((colPos - new Vector3(transform.position.x, transform.position.y + 5, transform.position.z)) * -50);

        StartCoroutine(flapping());
        StartCoroutine(selfDestruct());
    }

    IEnumerator selfDestruct()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
