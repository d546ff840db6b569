/*
 * Holds a grounded robot in place with a distance joint and breaks it loose once the player has
 * grabbed it and dragged it away long enough. When the joint is gone, for any reason, kill runs
 * once. It drops the player's item, frees the body, launches it upwards and starts particles and
 * sound. A coroutine then fades the sprite to black, drops a floppy and destroys the robot about
 * five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneDown : MonoBehaviour
{
    public DistanceJoint2D anchorConnection;
    public HingeJoint2D[] bottomLegs;

    bool dropped;

    public ParticleSystem deadDust;
    public ParticleSystem sposh;
    public ParticleSystem steam;
    public ParticleSystem sparks;

    float t;

    Vector3 origPos;
    int breakForce;

    public bool grabbed;

    // Start is called before the first frame update
    void Start()
    {
        origPos = transform.position;
        for (int i = 0; i < bottomLegs.Length; i++)
        {
            // Both limits are set very low, so these hinges can give way under almost any load
            // even before kill removes them.
            bottomLegs[i].breakForce = 1;
            bottomLegs[i].breakTorque = 1;
        }
        steam.Play();
    }

    // Update is called once per frame
    void Update()
    {
        //This just swaps the drone colour between day and night
        if (DayNight.day)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
         }
        else
        {
            GetComponent<SpriteRenderer>().color = new Color(0, 1, 1);
        }

        // The field counts frames rather than force: at 60 fps, 100 frames of being grabbed and
        // held more than 0.25 units from the start point is under two seconds.
        if (breakForce >= 100)
        {
            // Destroy takes effect at the end of the frame, so the null check below sees the
            // missing joint on the next frame.
            Destroy(anchorConnection);
        }
        //Checks if the drone has been compromised
        else if ((Vector2.Distance(origPos, transform.position) > 0.25f) && grabbed)
        {
            breakForce++;
        }

        // The dropped flag keeps kill from running again on later frames, because the joint stays
        // null.
        if (anchorConnection == null && dropped == false)
        {
            kill();
        }

        //fade effect when the robot is done
        if (dropped)
        {
            if (t < 5)
            {
                t += .25f * Time.deltaTime;
            }
            // This runs after the day and night colour above, so once the robot is dropped the
            // fade wins. At 0.25 per second, the colour reaches black after 4 seconds.
            GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, Color.black, t);
        }

    }

    public void kill()
    {
        dropped = true;

        PlayerController PC = GameObject.Find("Guy").GetComponent<PlayerController>();
        PC.DropItem();

        this.tag = "Robot";
        GameObject.Find("Explosions").GetComponent<AudioSource>().pitch = 1.3f;
        GameObject.Find("Explosions").GetComponent<AudioSource>().Play();
        GetComponent<Rigidbody2D>().mass = 1;
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 5f);
        PC.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        for(int i = 0; i < bottomLegs.Length; i++)
        {
            Destroy(bottomLegs[i]);
        }
        StartCoroutine(DestoryRobot());
        if (!sposh.isPlaying)
        {
            sposh.Play();
        }
        if (steam.isPlaying)
        {
            steam.Stop();
        }
        if (!deadDust.isPlaying && !sparks.isPlaying)
        {
            sparks.Play();
        }
    }

    // Coroutine to handle destroying the robot
    IEnumerator DestoryRobot()
    {
        // The code before the first yield runs inside the StartCoroutine call in kill.
        this.tag = "Untagged";
        // Four seconds here and one more below add up to five seconds, about one second after the
        // sprite has gone black.
        yield return new WaitForSeconds(4);
        if (deadDust.isPlaying)
        {
            deadDust.Stop();
        }
        yield return new WaitForSeconds(1);
        // The floppy is spawned before Destroy, so it uses the robot's last position, raised by
        // 0.5.
        SpawnFloppy();
        GameObject.Find("Explosions").GetComponent<AudioSource>().pitch = 1.5f;
        GameObject.Find("Explosions").GetComponent<AudioSource>().Play();
        GameCont.FX("RobotExplosion", transform.position);
        Destroy(gameObject);
    }

    void SpawnFloppy()
    {
        GameObject g = Instantiate(Resources.Load("Items/floppy") as GameObject);
        g.transform.position = new Vector2(transform.position.x, transform.position.y + .5f);
        g.transform.SetParent(GameObject.Find("LevelLayer").transform);
    }
}
