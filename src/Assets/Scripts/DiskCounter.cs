using UnityEngine;
using UnityEngine.UI;

public class DiskCounter : MonoBehaviour
{
    public PlayerController player;

    public static Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim =  GetComponent<Animator>();
    }

    public static void PickUpText()
    {
        anim.Play("counterFadeIn", -1, 0);
    }

    // LateUpdate is called after all updates
    void LateUpdate()
    {
        GetComponent<Text>().text = PlayerController.disks.ToString();
        transform.position = new Vector2(player.transform.position.x, player.transform.position.y + 1.25f);
    }
}
