/*
 * Recolours its sprite at random intervals, forever, because each coroutine run starts the next
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monolith : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ChangeColour());
    }

    IEnumerator ChangeColour()
    {
        // Any hue at full saturation, brightness between half and full.
        GetComponent<SpriteRenderer>().color = Random.ColorHSV(0f, 1f, 1f, 1f, 0.5f, 1f);
        // The integer overload excludes its upper bound, so the wait is 2 to 19 whole seconds.
        yield return new WaitForSeconds(Random.Range(2, 20));
        StartCoroutine(ChangeColour());
    }
}
