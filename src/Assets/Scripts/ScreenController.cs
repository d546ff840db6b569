using UnityEngine;
using UnityEngine.UI;

public class ScreenController : MonoBehaviour
{
    public string ScreenText;
    public string desc;

    //GameCont's screen text; stays null in the dry world (no GameCont)
    Text screenText;

    void Start()
    {
        GameObject GC = GameObject.Find("GameController");

        if (GC != null && GC.GetComponent<GameCont>() != null)
            screenText = GC.GetComponent<GameCont>().screenText;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (screenText == null || !col.GetComponent<PlayerController>())
            return;

        //a spell to learn; otherwise what screenText already holds (the password)
        if (!string.IsNullOrEmpty(ScreenText))
            screenText.text = ScreenText + "\n" + desc;

        screenText.gameObject.SetActive(!string.IsNullOrEmpty(screenText.text));
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (screenText != null && col.GetComponent<PlayerController>())
            screenText.gameObject.SetActive(false);
    }
}
