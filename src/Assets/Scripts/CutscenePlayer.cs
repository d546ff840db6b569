/*
 * Once canStart is set, any key activates the player, found by the name "Guy" when unset, and
 * hides this object.
 */
using UnityEngine;

public class CutscenePlayer : MonoBehaviour
{
    public bool canStart;
    public PlayerController player;

    void Update()
    {
        if (canStart && Input.anyKeyDown)
        {
            if (player == null)
            {
                player = GameObject.Find("Guy").GetComponent<PlayerController>();
            }

            player.isActive = true;
            gameObject.SetActive(false);
        }
    }
}
