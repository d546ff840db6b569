/*
 * Represents a message bottle whose content comes from DBManager. GenData waits for GetMessageData
 * to fill this bottle, then scans the message for spell words and marks each match with an effect.
 * OpenMessage then either casts the stored spell through SpellAfects and removes the bottle from
 * the database, or passes the bottle to GameCont to show and asks DBManager to update its views.
 */
using System;
using System.Collections;
using UnityEngine;

public class Bottle : MonoBehaviour
{
    private DBManager DBM;
    private GameCont GC;

    public int id;
    public string message;
    public string signedname;
    public string views;
    private string activeSpell;

    private void Awake()
    {
        GC = GameObject.Find("GameController").GetComponent<GameCont>();
        DBM = GameObject.Find("GameController").GetComponent<DBManager>();
    }

    public IEnumerator GenData()
    {
        yield return StartCoroutine(DBM.GetMessageData(this));

        // Runs only after the database coroutine has finished, so the scan sees the fetched
        // message.
        checkSpells(message);

        yield return null;

        print(id + " | " + message + " | " + signedname + " | " + views);
    }

    private void checkSpells(string messageWords)
    {
        for (int i = 0; i < GameCont.spells.Length; i++)
        {
            // The message is uppercased before the test, so a spell entry matches only in its
            // uppercase form. Each match spawns its own effect, but activeSpell keeps the last
            // match in array order.
            if (messageWords.ToUpper().Contains(GameCont.spells[i]))
            {
                activeSpell = GameCont.spells[i];
                GameObject activation = Instantiate(Resources.Load("FX/SpellItemFX") as GameObject);
                activation.transform.position = transform.position;
                activation.transform.SetParent(this.transform);
            }
        }
    }

    public void OpenMessage(GameObject player = null)
    {
        if (activeSpell != null)
        {
            GameObject.Find("Explosions").GetComponent<AudioSource>().pitch = 1;
            GameObject.Find("Explosions").GetComponent<AudioSource>().Play();

            Debug.Log("YOU'VE BEEN SPELLED ON: " + activeSpell);
            // The spell's index in GameCont.spells selects the SpellAfects method, so indices 0 to
            // 4 map in order to LETUM, UMBRA, NAVIS, DONUM and DESES.
            if (activeSpell == GameCont.spells[0])
            {
                GC.GetComponent<SpellAfects>().LETUM();
            }
            else if (activeSpell == GameCont.spells[1])
            {
                GC.GetComponent<SpellAfects>().UMBRA();
            }
            else if (activeSpell == GameCont.spells[2])
            {
                GC.GetComponent<SpellAfects>().NAVIS();
            }
            else if (activeSpell == GameCont.spells[3])
            {
                GC.GetComponent<SpellAfects>().DONUM();
            }
            else if (activeSpell == GameCont.spells[4])
            {
                GC.GetComponent<SpellAfects>().DESES();
            }

            // A spelled bottle is deleted instead of being opened, so its message is never shown
            // and its views are not updated.
            StartCoroutine(DBM.DestoryFromDB(id));
        }
        else
        {
            GC.OpenMessage(this);
            DBM.SetUpdateViews(id);
        }
    }
}
