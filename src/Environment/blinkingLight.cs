/*
 * Flashes the sprite red and white forever, holding each colour for delay seconds, so one full
 * cycle takes twice the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blinkingLight : MonoBehaviour
{
    public float delay;

    private SpriteRenderer SR;

    // Use this for initialization
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        StartCoroutine(blink());
    }

    IEnumerator blink()
    {
        SR.color = Color.red;
        yield return new WaitForSeconds(delay);

        SR.color = Color.white;
        yield return new WaitForSeconds(delay);

        StartCoroutine(blink());
    }
}
