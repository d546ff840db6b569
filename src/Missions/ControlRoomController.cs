/*
 * Ends the game through a control-room switch. Update watches the switch's rotation; once it is
 * turned far enough it runs SwitchOff one time, which stops the water sound and particles, starts
 * a database update and locks the switch. The water objects then sink 0.005 per frame until
 * water[1] reaches y = -16, and the grey fade to the ending starts one time.
 */
using UnityEngine;

public class ControlRoomController : MonoBehaviour
{
    public ParticleSystem[] waterPS;
    public GameObject theSwitch;

    private bool switchedOff;
    private bool gameEnding;

    public GameObject[] water;

    private GreyFadeController greyFade;
    private AudioSource sounds;

    // Use this for initialization
    void Start()
    {
        greyFade = GameObject.Find("GreyFader").GetComponent<GreyFadeController>();
        sounds = GameObject.Find("Rushing Water").GetComponent<AudioSource>();

        sounds.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // rotation.z is a quaternion component equal to sin(angle/2), so z > 0.9 means the switch
        // has turned past about 128 degrees.
        if (theSwitch.transform.rotation.z * 10 > 9 && !switchedOff)
        {
            SwitchOff();

            OperatingSystem.done = true;
        }

        if (switchedOff)
        {
            if (water[1].transform.position.y > -16)
            {
                for (int waterSegment = 0; waterSegment < water.Length; waterSegment++)
                {
                    water[waterSegment].transform.position += new Vector3(0, -0.005f, 0);
                }
            }
            else if (!gameEnding)
            {
                // gameEnding guards FadeToEnd so it is called once even though Update keeps
                // reaching this branch.
                gameEnding = true;

                greyFade.FadeToEnd();
            }
        }
    }

    void SwitchOff()
    {
        sounds.Stop();

        DBManager DBM = GameObject.Find("GameController").GetComponent<DBManager>();

        StartCoroutine(DBM.UpdateTapsOff());


        // Freezing rotation keeps the switch in its off position after it has been thrown.
        theSwitch.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

        for (int ps = 0; ps < waterPS.Length; ps++)
        {
            waterPS[ps].Stop();
        }

        // The first two array slots are replaced by the scene objects named Water and WavySprite,
        // so the array needs at least two entries, and water[1] is the one tested against -16.
        water[0] = GameObject.Find("Water");
        water[1] = GameObject.Find("WavySprite");

        switchedOff = true;
    }
}
