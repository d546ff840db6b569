/*
 * Switches the scene between day and night on a timer and blends the CRTEffect settings between
 * the two looks. SwitchDayNight waits 450 s in day or 150 s at night, resets the blend parameter t
 * to 0, and flips the static day flag unless canChange is false. Update then lerps the effect
 * levels, colours and saturation by t while setting rain colour, clouds, sky, stars and night
 * objects for the current phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayNight : MonoBehaviour
{
    public CRTEffect dayFX;
    private float t;
    /// <summary>
    /// Night swaps darkest and brightest levels compared with day, turning white into the darkest
    /// level and black into the brightest.
    /// </summary>
    private Color[] nightColours = { Color.white, Color.black, new Color(0.15f, 0.15f, 0.15f) };
    private float nightSat = -0.5f;
    private Color[] dayColours = { Color.black, Color.white, new Color(0.328f, 0.328f, 0.328f) };
    private float daySat;
    public ParticleSystem rain;
    public ParticleSystem stars;
    public GameObject nightLayer;
    public GameObject lightMask;
    public GameObject[] clouds;
    public SpriteRenderer[] clouds_night;
    public SpriteRenderer sky;

    static public bool day = true;
    static public bool canChange = true;

    // Use this for initialization
    void Start()
    {
        dayFX.enabled = true;
        StartCoroutine(SwitchDayNight());
    }

    // Update is called once per frame
    void Update()
    {
        if (day)
        {
            // Once t reaches 1 the lerp lands exactly on the day colour, so this block stops
            // running for the rest of the day; the night branch keeps running every frame.
            if (dayFX.darkestLevel != dayColours[0])
            {
                dayFX.darkestLevel = Color.Lerp(nightColours[0], dayColours[0], t);
                dayFX.brightestLevel = Color.Lerp(nightColours[1], dayColours[1], t);
                dayFX.darkestColor = Color.Lerp(nightColours[2], dayColours[2], t);
                dayFX.saturation = Mathf.Lerp(nightSat, daySat, t);

                ParticleSystem.MainModule psColour = rain.main;
                psColour.startColor = new ParticleSystem.MinMaxGradient(Color.white, new Color(1, 1, 1, 0.295f));

                cloudsOn(true);
                cloudsNight(false);

                sky.color = new Color(0.51f, 0.51f, 0.51f);
                stars.gameObject.SetActive(false);
                nightLayer.SetActive(false);

                lightMask.SetActive(false);
            }

        }
        else
        {
            dayFX.darkestLevel = Color.Lerp(dayColours[0], nightColours[0], t);
            dayFX.brightestLevel = Color.Lerp(dayColours[1], nightColours[1], t);
            dayFX.darkestColor = Color.Lerp(dayColours[2], nightColours[2], t);
            dayFX.saturation = Mathf.Lerp(daySat, nightSat, t);

            ParticleSystem.MainModule psColour = rain.main;
            psColour.startColor = new ParticleSystem.MinMaxGradient(Color.black, new Color(0, 0, 0, 0.295f));

            cloudsOn(false);
            cloudsNight(true);

            sky.color = Color.white;
            nightLayer.SetActive(true);

            lightMask.SetActive(true);

            stars.gameObject.SetActive(true);
            if (!stars.isPlaying) stars.Play();
        }

        // Lerp clamps t to 1, so at 0.1 per second the blend completes in 10 s; t stops rising
        // once it passes 10.
        if (t < 10)
        {
            t += 0.1f * Time.deltaTime;
        }
    }

    IEnumerator SwitchDayNight()
    {
        float phaseTime;

        if (day)
        {
            phaseTime = 450;
        }
        else
        {
            phaseTime = 150;
        }

        yield return new WaitForSeconds(phaseTime);

        t = 0;

        // When canChange is false, the timer and reset of t still run but the phase does not
        // change.
        if (canChange)
            day = !day;

        StartCoroutine(SwitchDayNight());
    }

    void cloudsOn(bool _on)
    {
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].SetActive(_on);
        }
    }

    void cloudsNight(bool _on)
    {
        for (int i = 0; i < clouds_night.Length; i++)
        {
            if (_on)
            {
                clouds_night[i].color = new Color(0.867f, 0.867f, 0.867f);
            }
            else
            {
                clouds_night[i].color = Color.white;
            }
        }
    }
}
