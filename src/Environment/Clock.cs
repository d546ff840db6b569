/*
 * Shows one of five clock faces chosen each frame from the static GameCont.TimeLeft.
 */
using UnityEngine;

public class Clock : MonoBehaviour
{
    public Sprite[] clockFaces;
    private SpriteRenderer SR;

    // Use this for initialization
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Bounds are strict, so at exactly 45, 30, 15 or 5 no branch matches and the face from the
        // previous frame stays.
        if (GameCont.TimeLeft > 45)
        {
            SR.sprite = clockFaces[0];
        }
        else if (GameCont.TimeLeft < 45 && GameCont.TimeLeft > 30)
        {
            SR.sprite = clockFaces[1];
        }
        else if (GameCont.TimeLeft < 30 && GameCont.TimeLeft > 15)
        {
            SR.sprite = clockFaces[2];
        }
        else if (GameCont.TimeLeft < 15 && GameCont.TimeLeft > 5)
        {
            SR.sprite = clockFaces[3];
        }
        else if (GameCont.TimeLeft < 5)
        {
            SR.sprite = clockFaces[4];
        }

    }
}
