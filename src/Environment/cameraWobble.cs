/*
 * Makes the camera drift gently around its local origin. A coroutine picks a new random target
 * within ±0.2 x and ±0.15 y every 0.5 to 1 s. Update eases the local position toward that target,
 * with z held at 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cameraWobble : MonoBehaviour
{
    private Vector2 bounds = new Vector2(0.2f, 0.15f);
    private Vector2 randoLoc;

    void Start()
    {
        StartCoroutine(changeLoc());
    }

    void Update()
    {
        // Each frame covers Time.deltaTime * 0.3 of the remaining distance, about 0.5 % at 60 fps,
        // so the camera usually gets a new target before it arrives.
        transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(randoLoc.x, randoLoc.y, 1), Time.deltaTime * 0.3f);
    }

    IEnumerator changeLoc()
    {
        randoLoc = new Vector2(Random.Range(-bounds.x, bounds.x), Random.Range(-bounds.y, bounds.y));

        yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        StartCoroutine(changeLoc());
    }

}
