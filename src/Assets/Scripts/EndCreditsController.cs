/*
 * Shows each credit Text in turn, one at a time, using the preGap and delay values on its
 * creditInfo component. Each line starts the coroutine for the next one. After the last line, a
 * 2.5-second pause follows and then the GameDry scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndCreditsController : MonoBehaviour
{
    public Text[] texts;

    int currentLine;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ReadNextLine(currentLine));
    }

    // Coroutine to handle the flow of the credits
    IEnumerator ReadNextLine(int id)
    {
        if (currentLine <= texts.Length - 1)
        {
            // currentLine is advanced before the waits, so it already holds the next index when
            // the next coroutine starts, while id still points to this line.
            currentLine++;
            yield return new WaitForSeconds(texts[id].GetComponent<creditInfo>().preGap);
            texts[id].gameObject.SetActive(true);
            yield return new WaitForSeconds(texts[id].GetComponent<creditInfo>().delay);
            texts[id].gameObject.SetActive(false);
            // Recursive Reading
            StartCoroutine(ReadNextLine(currentLine));
        }
        else
        {
            yield return new WaitForSeconds(2.5f);

            SceneManager.LoadScene("GameDry");
        }
    }
}
