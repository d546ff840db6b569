/*
 * When the player enters, this shows GameCont's door text and starts the child KeyText once per
 * Waystation. If any disks are held, it also blocks player input and starts DBManager's UpdateKeys
 * on the GameController.
 */
using UnityEngine;

public class Waystation : MonoBehaviour
{
    bool keysShown;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!col.GetComponent<PlayerController>())
            return;

        GameObject GC = GameObject.Find("GameController");
        GC.GetComponent<GameCont>().doorText.SetActive(true);

        if (!keysShown && GetComponentInChildren<KeyText>())
        {
            keysShown = true;
            GetComponentInChildren<KeyText>().init();
        }

        //the disks go in: DBManager drops them and gives input back
        if (PlayerController.disks > 0)
        {
            PlayerController.canInput = false;
            DBManager DBM = GC.GetComponent<DBManager>();
            DBM.StartCoroutine(DBM.UpdateKeys());
        }
    }
}
