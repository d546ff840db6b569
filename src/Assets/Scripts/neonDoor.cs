/*
 * When turnt is set, fades a white overlay in, then fires GreyFader's FadeToWhite trigger.
 */
using UnityEngine;

public class neonDoor : MonoBehaviour
{
    public bool turnt;
    public SpriteRenderer whiteout;
    public Animator greyFade;

    private float t;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (turnt)
        {
            whiteout.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), t);
            if (t > 5.0f)
            {
                t = 0.0f;
            }
            else
            {
                // At 0.25 per second, t goes from 0 to 1 in 4 seconds.
                t += (0.25f) * Time.deltaTime;
            }

            // t is not reset here, so setting turnt again fires the trigger that same frame.
            if (t >= 1.0f)
            {
                turnt = false;
                GameObject.Find("GreyFader").GetComponent<Animator>().SetTrigger("FadeToWhite");
            }
        }
    }
}
