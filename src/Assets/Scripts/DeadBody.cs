using UnityEngine;

/// <summary>
/// Needs at least two sprites: index 0 is shown at start, index 1 after removeClothes.
/// </summary>
public class DeadBody : MonoBehaviour
{
    SpriteRenderer SR;
    public Sprite[] sprites;
    public ParticleSystem PS;

    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        SR.sprite = sprites[0];
    }

    public void removeClothes()
    {
        SR.sprite = sprites[1];
        PS.Stop();

        // The "Ground" tag lets DryPlayerCont's ground checks treat the body as a surface to stand
        // on.
        this.gameObject.tag = "Ground";
    }
}
