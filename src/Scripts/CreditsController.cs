/*
 * Plays a credits sequence after two server checks. CheckVersion posts a form and compares the
 * uppercased reply with the local version: a mismatch shows OOD and stops, while a match starts
 * checkGameState. A reply of "1" there loads ApocScene; otherwise ReadNextLine shows each Text in
 * turn, then loads Game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-line timing read by ReadNextLine: preGap seconds before a Text appears, delay seconds it
/// stays visible.
/// </summary>
public class creditInfo : MonoBehaviour
{
    public float delay;
    public float preGap;
}

public class CreditsController : MonoBehaviour
{
    public Text[] texts;

    private int currentLine;

    public Text OOD;
    private string version = "1";

    void Start()
    {
        StartCoroutine(CheckVersion());
    }

    public IEnumerator CheckVersion()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", "YOUR_API_TOKEN");
        form.AddField("action", "VCheck");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        if (version != www.text.ToUpper())
        {
            OOD.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(checkGameState());
        }
    }

    public IEnumerator checkGameState()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", "YOUR_API_TOKEN");
        form.AddField("action", "checkMidnight");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        if (www.text == "1")
        {
            SceneManager.LoadScene("ApocScene");
        }
        else
        {
            StartCoroutine(ReadNextLine(currentLine));
        }
    }

    IEnumerator ReadNextLine(int id)
    {
        if (currentLine <= texts.Length -1)
        {
            // Advanced before the waits, so the next call gets the following index while id keeps
            // this one.
            currentLine++;

            yield return new WaitForSeconds(texts[id].GetComponent<creditInfo>().preGap);
            texts[id].gameObject.SetActive(true);
            yield return new WaitForSeconds(texts[id].GetComponent<creditInfo>().delay);
            texts[id].gameObject.SetActive(false);
            StartCoroutine(ReadNextLine(currentLine));

            // True right after the fourth text (index 3) hides.
            if (currentLine == 4)
                GetComponent<AudioSource>().Play();
        }
        else
        {
            // Reached once every text has shown, or immediately if texts is empty.
            yield return new WaitForSeconds(2.5f);
            SceneManager.LoadScene("Game");
        }
    }


}
