/*
 * Drives the player character from the keyboard: walking, jumping, picking things up or using
 * them, and carrying one held object. Each physics step, FixedUpdate casts a short ray down to set
 * grounded, onBoat and inWater, which the jump check, the Swimming animation, the landing reset
 * and the climb in Use then read. Reach and Use scan every collider within reach and act on the
 * first that fits, with a boat only as a fallback. Hold stores the held object and its offset, and
 * Update moves it with the player until DropItem clears it.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Floppies collected so far; Waystation reads it and, while it is above zero, hands them in
    /// through DBManager.
    /// </summary>
    public static int disks;
    public static bool embued;
    /// <summary>
    /// Static, so it keeps its value across a scene reload; Start sets it back to true, and
    /// Waystation clears it while disks are handed in.
    /// </summary>
    public static bool canInput = true;

    /// <summary>
    /// Input is read only while this is set: CutscenePlayer sets it, and turning a neonDoor or
    /// climbing onto the boat clears it.
    /// </summary>
    public bool isActive;
    public bool onBoat;
    public bool inWater;
    public bool grounded, jumping, falling;

    public LiftUpCont liftUp;

    Rigidbody2D RB;
    Animator anim;
    GameCont GC;

    GameObject held;
    Vector3 holdOffset;

    float speed = 2.5f;
    float jumpPower = 200;
    float reach = 1f;
    float dir = 1.0f;

    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        GC = GameObject.Find("GameController").GetComponent<GameCont>();
        canInput = true;
    }

    void Update()
    {
        if (isActive && canInput && !GameCont.inLetter)
        {
            Movement();

            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                Reach();

            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                Use();
        }

        //what he holds follows him; what is at or under his feet only sideways, so that it never carries him
        if (held != null)
        {
            Vector3 to = transform.position + holdOffset;
            // An offset under 0.2 means the item sat less than 0.1 above the player's pivot when
            // taken, since Hold adds 0.1: at 0.05 above, the offset is 0.15, so the item keeps its
            // own height.
            if (holdOffset.y < 0.2f)
                to.y = held.transform.position.y;
            held.transform.position = to;
            // Zeroing the velocity every frame stops gravity from building speed while the
            // position is set by hand.
            if (held.GetComponent<Rigidbody2D>())
                held.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    //what he stands on: ground, the boat or the water
    private void FixedUpdate()
    {
        // The ray is 0.075 units long from the pivot; RaycastAll also returns the player's own
        // collider, which the loop skips.
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, transform.TransformDirection(Vector2.down), 0.075f);

        // Cleared every step and ORed over all hits, so a flag holds only if something under him
        // sets it in this step; a PickUp counts as ground.
        grounded = onBoat = inWater = false;

        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider == null || hit[i].collider.gameObject == gameObject)
                continue;

            GameObject under = hit[i].collider.gameObject;
            grounded |= under.tag == "Ground" || under.tag == "PickUp";
            onBoat |= under.GetComponent<BoatController>() != null;
            inWater |= under.tag == "Water";
        }
    }

    void Movement()
    {
        float movementX = Input.GetAxisRaw("Horizontal");

        anim.SetBool("Jumping", jumping || falling);
        anim.SetBool("isWalking", !(jumping || falling) && Mathf.Abs(movementX) > 0);
        anim.SetBool("Swimming", !(jumping || falling) && inWater);
        anim.SetBool("Reaching", Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow));

        if (movementX < 0)
            dir = -1;
        else if (movementX > 0)
            dir = 1;

        anim.SetFloat("X", dir);

        // The raw axis is -1, 0 or 1, and normalized keeps it so: at speed 2.5 and a 0.02-second
        // frame he moves 0.05 units, through the transform, not the rigidbody.
        transform.position += new Vector3(movementX, 0).normalized * (Time.deltaTime * speed);

        // Zeroing the velocity first makes every jump the same height; jumping blocks another jump
        // until OnCollisionStay2D clears it.
        if (Input.GetKeyDown(KeyCode.Space) && (grounded || onBoat) && jumping == false)
        {
            jumping = true;
            RB.velocity = Vector2.zero;
            RB.AddForce(new Vector2(0, jumpPower));
        }

        // Only a downward speed beyond 2 counts as falling, so small dips do not start the jump
        // animation.
        falling = RB.velocity.y < -2;
    }

    void Reach()
    {
        if (held != null)
        {
            DropItem();
            return;
        }

        BoatController boat = null;
        BoatController boatCont = GC.Boat.GetComponent<BoatController>();

        // Each collider is tested in this order: open bottle, floppy, motorboat part, upgrade
        // item, drone, dead body. The first one handled ends the method through the return below,
        // so one press acts on one object.
        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, reach))
        {
            GameObject go = col.gameObject;
            int item = ItemID(go);

            if (go.GetComponent<Bottle>() && go.GetComponent<Bottle>().enabled)
            {
                go.GetComponent<Bottle>().enabled = false;
                go.GetComponent<Bottle>().OpenMessage(gameObject);
                StartCoroutine(RemoveBottle(go));
            }
            else if (go.name.Replace("(Clone)", "").ToLower() == "floppy")
            {
                disks++;
                Destroy(go);
            }
            else if (go.GetComponent<Motorboat_item>())
            {
                go.GetComponent<Motorboat_item>().pickedUp = true;
                Hold(go);
                // Upgrade 5 is applied only if the boat does not already have it.
                if (!boatCont.Upgrades.Contains(5))
                    boatCont.UpgradeBoat(5);
            }
            else if (item > 0)
            {
                boatCont.UpgradeBoat(item);
                Destroy(go);
            }
            else if (go.GetComponent<DroneDown>())
            {
                go.GetComponent<DroneDown>().grabbed = true;
                Hold(go);
            }
            else if (go.GetComponent<DeadBody>())
            {
                go.GetComponent<DeadBody>().removeClothes();
            }
            else
            {
                if (go.GetComponent<BoatController>())
                    boat = go.GetComponent<BoatController>();
                continue;
            }
            return;
        }

        //the boat only when nothing else is within reach
        if (boat != null && !onBoat)
        {
            boat.PickUp();
            Hold(boat.gameObject);
        }
    }

    //i when go is a GameCont.Items[i] lying about (not what is already fitted on the boat), else -1
    int ItemID(GameObject go)
    {
        // Walks from go up through its parents, so a part fitted anywhere under the boat gives -1.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<BoatController>())
                return -1;

        // Starts at 1, so index 0 is never returned and Reach can test item > 0; once (Clone) is
        // stripped, the name must match exactly, case included.
        for (int i = 1; i < GC.Items.Length; i++)
            if (GC.Items[i] != null && go.name.Replace("(Clone)", "") == GC.Items[i].name)
                return i;

        return -1;
    }

    void Use()
    {
        BoatController boat = null;

        // A PC or neonDoor ends the method at once; a boat is only remembered and is used after
        // the loop.
        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, reach))
        {
            if (col.GetComponent<PCCont>())
            {
                GC.ActivateOS(true);
                return;
            }

            if (col.GetComponent<neonDoor>())
            {
                col.GetComponent<neonDoor>().turnt = true;
                isActive = false;
                return;
            }

            if (col.GetComponent<BoatController>())
                boat = col.GetComponent<BoatController>();
        }

        //from the water he climbs on the boat: LiftUpCont.reenable, the Climb clip's event, gives him back
        if (boat != null && inWater && liftUp != null)
        {
            isActive = false;
            inWater = false;
            GetComponent<SpriteRenderer>().enabled = false;

            liftUp.transform.position = boat.transform.position;
            liftUp.GetComponent<Animator>().SetTrigger("Climb");

            RB.velocity = Vector2.zero;
            transform.position = boat.transform.position + new Vector3(0, 1f, 0);
        }
    }

    void Hold(GameObject go)
    {
        held = go;
        holdOffset = go.transform.position - transform.position + new Vector3(0, 0.1f, 0);
    }

    /// <summary>
    /// Callable from other scripts; it resets the flag on whichever drone, motorboat part or boat
    /// is held.
    /// </summary>
    public void DropItem()
    {
        if (held == null)
            return;

        if (held.GetComponent<DroneDown>())
            held.GetComponent<DroneDown>().grabbed = false;

        if (held.GetComponent<Motorboat_item>())
            held.GetComponent<Motorboat_item>().pickedUp = false;

        if (held.GetComponent<BoatController>())
            held.GetComponent<BoatController>().Drop();

        held = null;
    }

    //the opened bottle lives on a moment so that its server calls finish
    IEnumerator RemoveBottle(GameObject bottle)
    {
        if (bottle.GetComponent<SpriteRenderer>())
            bottle.GetComponent<SpriteRenderer>().enabled = false;

        yield return new WaitForSeconds(1);
        Destroy(bottle);
    }

    void OnCollisionStay2D(Collision2D col)
    {
        // Landing needs a contact, one of the support flags and a vertical speed of at most 0.1,
        // so touching a surface while still rising does not end the jump.
        if ((grounded || onBoat || inWater) && RB.velocity.y <= 0.1f)
            jumping = falling = false;
    }
}
