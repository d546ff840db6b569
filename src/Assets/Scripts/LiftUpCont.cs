/*
 * Ends a climb: fires the UnClimb animation trigger, then shows and reactivates the player.
 */
using UnityEngine;

public class LiftUpCont : MonoBehaviour
{
    public SpriteRenderer player;

    public void reenable()
    {
        GetComponent<Animator>().SetTrigger("UnClimb");
        player.enabled = true;
        player.GetComponent<PlayerController>().isActive = true;
    }
}
