/*
 * A door that, once Open has been called, sends the player to the control room on W or Up while
 * the player is inside its trigger. The trigger events set atDoor, and Update checks the key every
 * frame, respecting canInput and GameCont.inLetter.
 */
using UnityEngine;

public class WaystationController : MonoBehaviour
{
    public GameObject glow;
    public bool opened;

    bool atDoor;

    public void Open()
    {
        opened = true;

        if (glow != null)
            glow.SetActive(true);
    }

    void Update()
    {
        bool up = Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow);

        if (opened && atDoor && up && PlayerController.canInput && !GameCont.inLetter)
            GameObject.Find("GameController").GetComponent<GameCont>().GoToControlRoom();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<PlayerController>())
            atDoor = true;
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<PlayerController>())
            atDoor = false;
    }
}
