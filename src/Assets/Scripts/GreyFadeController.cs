/*
 * Public hooks switch scenes, let the cutscene player start and fire Animator fade triggers. Neon
 * runs a coroutine that resets the game, fades in from white, then re-enables the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GreyFadeController : MonoBehaviour
{
    public CutscenePlayer player;

    public void ResetScene()
    {
        SceneManager.LoadScene("Game");
    }

    public void StartGame()
    {
        player.canStart = true;
    }

    public void FadeToEnd()
    {
        GetComponent<Animator>().SetTrigger("FadeToGreyEnd");
    }

    public void EndGame()
    {
        SceneManager.LoadScene("End");
    }

    public void Neon()
    {
        StartCoroutine(NeonDelay());
    }
    IEnumerator NeonDelay()
    {
        GameObject.Find("GameController").GetComponent<GameCont>().ResetGame();

        yield return new WaitForSeconds(1f);

        GetComponent<Animator>().SetTrigger("FadeFromWhite");

        yield return new WaitForSeconds(2f);

        // This runs three seconds after the reset (1 s plus 2 s), once the white fade has had its
        // time.
        GameObject.Find("Guy").GetComponent<PlayerController>().isActive = true;
    }

}
