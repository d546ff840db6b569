/*
 * Spells, one public method each, each of which first calls Cast, which raises the anomaly at
 * GC.Man and runs DBManager's UpdateAnomalie coroutine. Cast is also what fills GC, so it must run
 * before any GC use, and this GameObject needs GameCont, DBManager and, for DONUM, Items.
 */
using UnityEngine;

public class SpellAfects : MonoBehaviour
{
    public Anomaly anomaly;

    GameCont GC;

    //every spell raises the anomaly at the man and counts it on the server
    void Cast()
    {
        GC = GetComponent<GameCont>();

        if (anomaly != null)
            anomaly.Activate(GC.Man.transform.position);

        StartCoroutine(GetComponent<DBManager>().UpdateAnomalie());
    }

    public void LETUM()
    {
        Cast();
        GameObject.Find("GreyFader").GetComponent<GreyFadeController>().ResetScene();
    }

    public void UMBRA()
    {
        Cast();
        DayNight.day = false;
    }

    public void NAVIS()
    {
        Cast();
        GC.Boat.GetComponent<Rigidbody2D>().AddForce(new Vector2(1500, 0));
    }

    public void DONUM()
    {
        Cast();
        GameObject item = GetComponent<Items>().spawnItem();
        item.transform.position = GC.Man.transform.position + new Vector3(0, 1f, 0);
        item.transform.SetParent(GC.LevelLayer);
    }

    public void DESES()
    {
        Cast();
        GC.DESES();
    }
}
