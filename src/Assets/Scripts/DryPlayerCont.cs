/*
 * Moves a 2D character sideways from raw input, jumps it with an upward force when a short
 * downward ray finds ground, and sets animator flags for walking, jumping and facing. Update runs
 * Movement only while isActive is true, FixedUpdate refreshes grounded each physics step, and a
 * collision while grounded clears the jump and fall flags.
 */
using UnityEngine;

public class DryPlayerCont : MonoBehaviour
{
    Rigidbody2D RB;
    Animator anim;

    float movementX;
    float movementY;

    float speed;
    float jumpPower;

    public bool grounded;
    public bool jumping;
    public bool falling;

    float dir = 1.0f;

    public bool isActive = true;

    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            Movement();
        }
        
        // These values are set after Movement, so they take effect from the next active frame; any
        // other assignment is overwritten every frame.
        jumpPower = 200;
        speed = 2.5f;
    }

    public void Activate()
    {
        isActive = true;
        GetComponent<SpriteRenderer>().enabled = true;
    }

    private void FixedUpdate()
    {
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, transform.TransformDirection(Vector2.down), 0.075f);
        // Each hit overwrites grounded, so the last entry in hit decides it; with no hits it stays
        // false.
        grounded = false;

        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider != null)
            {
                if (hit[i].transform.tag == "Ground" || hit[i].transform.tag == "PickUp")
                {
                    grounded = true;
                }
                else
                {
                    grounded = false;
                }
            }
            else
            {
                grounded = false;
            }
        }

    }

    void Movement()
    {
        movementX = Input.GetAxisRaw("Horizontal");
        movementY = Input.GetAxisRaw("Vertical");

        if (jumping || falling)
        {
            anim.SetBool("Swimming", false);
            anim.SetBool("isWalking", false);
            anim.SetBool("Jumping", true);
            anim.SetBool("Reaching", false);
        }
        else
        {
            anim.SetBool("Reaching", false);
            bool isWalk = Mathf.Abs(movementX) > 0;
            anim.SetBool("isWalking", isWalk);
            anim.SetBool("Swimming", false);
            anim.SetBool("Jumping", false);
            anim.SetBool("Reaching", false);
        }

        if (movementX < 0)
        {
            dir = -1;
        }
        else if (movementX > 0)
        {
            dir = 1;
        }

        anim.SetFloat("X", dir);

        // Normalizing makes any nonzero input move exactly speed times deltaTime, e.g. 2.5 at 60
        // fps is about 0.042 units per frame.
        transform.position += new Vector3(movementX, 0).normalized * (Time.deltaTime * speed);

        // The jumping check blocks a second jump until OnCollisionEnter2D clears it.
        if (Input.GetKeyDown(KeyCode.Space) && grounded == true && jumping == false)
        {
            jumping = true;
            // Zeroing velocity first makes every jump start from rest.
            RB.velocity = Vector2.zero;
            RB.AddForce(new Vector2(0, jumpPower));
        }

        // Only a descent faster than 2 units per second counts as falling.
        if (RB.velocity.y < -2)
        {
            falling = true;
        }
        else
        {
            falling = false;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // grounded is the value from the last FixedUpdate, so a landing clears the flags only if
        // the ray already touches ground.
        if (grounded == true)
        {
            if (col.gameObject.tag == "Ground" || col.gameObject.tag == "PickUp")
            {
                jumping = false;
                falling = false;
            }
        }
    }

    public void Step()
    {
        GetComponent<AudioSource>().pitch = Random.Range(0.75f, 1.25f);
        GetComponent<AudioSource>().Play();
    }
}
