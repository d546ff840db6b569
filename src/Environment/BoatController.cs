/*
 * Drives the boat. UpgradeBoat attaches parts loaded from Resources and records each ID in
 * Upgrades. Each frame Update limits tilt while afloat, applies a horizontal push built from sail
 * and motor force while the player is aboard, and switches drag between grounded and afloat
 * values. Ground contact is tracked through collisions with objects tagged Ground, and PickUp and
 * Drop swap the physics settings used while the boat is carried.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatController : MonoBehaviour
{
    public Sprite[] sprites;

    private SpriteRenderer SR;

    private GameObject Sail;
    private GameObject Pole;
    private GameObject Radio;
    private GameObject MotorGO;

    public bool grounded;
    private bool pickedUp;

    private float sailForce;
    private float motorForce;

    /// <summary>
    /// Starts at 1, so the first frame aboard pushes with this value before it is replaced by
    /// sailForce + motorForce.
    /// </summary>
    private float moveForce = 1;

    /// <summary>
    /// Drag applied whenever the boat is afloat; upgrade 1 sets it to 0 for good.
    /// </summary>
    private float prevDrag = 2.5f;

    public List<int> Upgrades = new List<int>();

    void Start()
    {

    }

    public void UpgradeBoat(int ID)
    {
        GameCont.FX("Upgrade", transform.position);
        // SR is fetched here rather than in Start, so the sprite can be set even when an upgrade
        // arrives before Start.
        SR = GetComponent<SpriteRenderer>();

        if (ID == 1)
        {
            SR.sprite = sprites[1];
            prevDrag = 0;
            GetComponent<Rigidbody2D>().drag = 0;
        }

        if (ID == 2)
        {
            Pole = Instantiate(Resources.Load("Pole_Attached") as GameObject);
            Pole.transform.SetParent(transform);
            Pole.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
            Pole.transform.rotation = transform.rotation;

            // A side sail fitted before the pole is destroyed and rebuilt through ID 3, which now
            // mounts it on the pole. For example, upgrades 3 then 2 leave Upgrades as 3, 3, 2,
            // because the nested call records its ID first.
            if (Sail != null)
            {
                Destroy(Sail);
                UpgradeBoat(3);
            }
        }

        if (ID == 3)
        {
            if (Pole != null)
            {
                Sail = Instantiate(Resources.Load("Sail") as GameObject);
                Sail.transform.SetParent(Pole.transform);
                Sail.transform.position = new Vector2(Pole.transform.position.x + 0.18f, Pole.transform.position.y + -0.65f);

                // Only a pole-mounted sail adds force; each one adds 1.5, and the side sail below
                // adds none.
                sailForce += 1.5f;

                StartCoroutine(SailDelay(Sail.GetComponent<WavySprite>()));
            }
            else
            {
                Sail = Instantiate(Resources.Load("Sail Side") as GameObject);
                Sail.transform.SetParent(transform);
                Sail.transform.position = new Vector2(transform.position.x - 0.071f, transform.position.y + 0.036f);
            }

            Sail.transform.rotation = transform.rotation;
        }

        if (ID == 4)
        {
            Radio = Instantiate(Resources.Load("Radio_Boat") as GameObject);
            Radio.transform.SetParent(transform);
            Radio.transform.localPosition = new Vector2(0.7f, 0.3f);
            Radio.transform.rotation = transform.rotation;
        }

        if (ID == 5)
        {
            MotorGO = Instantiate(Resources.Load("Motor") as GameObject);
            MotorGO.transform.SetParent(transform);
            MotorGO.transform.localPosition = new Vector2(-0.965f, 0f);
            MotorGO.transform.rotation = transform.rotation;
            // Motor.gas is static, so the fuel level is shared with every Motor rather than held
            // by this boat.
            Motor.gas = 100;
        }

        if (ID == 6)
        {
            // Fuel is added only when a motor is fitted; without one, ID 6 is still recorded in
            // Upgrades.
            if (MotorGO != null)
                Motor.gas += 100;
        }

        Upgrades.Add(ID);
    }

    IEnumerator SailDelay(WavySprite sail)
    {
        yield return new WaitForSeconds(2);
        sail.staticSide = WavySprite.objSides.Top;
    }

    void Update()
    {
        //if boat not grounded and not being picked up (and is way over horizontal), tilt to the horizontal rotation
        if (!grounded && !pickedUp)
        {
            // eulerAngles.z is reported in 0 to 360, so any angle from 10 to 180 is held at 10 and
            // any from 180 to 350 is held at 350 (that is, -10); for example, 25 becomes 10 and
            // 300 becomes 350.
            if (transform.rotation.eulerAngles.z > 10)
                if (transform.rotation.eulerAngles.z < 180)
                    transform.rotation = Quaternion.Euler(0, 0, 10);

            if (transform.rotation.eulerAngles.z > 180)
                if (transform.rotation.eulerAngles.z < 350)
                    transform.rotation = Quaternion.Euler(0, 0, 350);

            if (GameObject.Find("Guy").GetComponent<PlayerController>().onBoat)
            {
                // The force uses the total from the previous frame, because moveForce is updated
                // only after it is applied; a pole sail plus a fuelled motor gives 1.5 + 1.5 = 3.
                GetComponent<Rigidbody2D>().AddForce(new Vector2(moveForce, 0));
                moveForce = sailForce + motorForce;

                if (MotorGO != null)
                {
                    if (Motor.gas > 0)
                    {
                        motorForce = 1.5f;
                        MotorGO.GetComponent<Motor>().EngineOn();
                    }
                    else
                    {
                        motorForce = 0;
                        MotorGO.GetComponent<Motor>().EngineOff();
                    }
                }
            }

            else
            {
                motorForce = 0;
                if (MotorGO != null)
                    MotorGO.GetComponent<Motor>().EngineOff();
            }

        }


        //allow boat friction to kick in when on ground
        if (grounded)
        {
            // Zero drag on land leaves the collider's friction to slow the boat, and the engine is
            // switched off whenever it touches ground.
            GetComponent<Rigidbody2D>().drag = 0f;
            GetComponent<Rigidbody2D>().angularDrag = 0f;

            if (MotorGO != null)
                MotorGO.GetComponent<Motor>().EngineOff();
        }
        else
        {
            GetComponent<Rigidbody2D>().drag = prevDrag;
        }
    }

    public void PickUp()
    {
        pickedUp = true;

        GetComponent<Rigidbody2D>().drag = 0;
        GetComponent<Rigidbody2D>().angularDrag = 0;
        // Removing constraints and lowering the mass to 1.5 make the carried boat free to turn and
        // light to move; Drop raises the mass to 3.25 and adds heavy angular drag.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GetComponent<Rigidbody2D>().mass = 1.5f;
        GetComponent<PolygonCollider2D>().sharedMaterial = Resources.Load("LandBoat") as PhysicsMaterial2D;
    }

    public void Drop()
    {
        pickedUp = false;
        GetComponent<Rigidbody2D>().angularDrag = 100;
        GetComponent<Rigidbody2D>().mass = 3.25f;
        GetComponent<PolygonCollider2D>().sharedMaterial = null;
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
            grounded = true;
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            grounded = false;

            // Leaving the ground while not carried runs Drop, so the floating boat gets the
            // heavier, rotation-damped settings.
            if (!pickedUp)
                Drop();
        }
    }
}
