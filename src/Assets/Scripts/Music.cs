/*
 * Copies inspector-assigned music and SFX sources into static fields so other scripts can play
 * music or set a mute level without a reference. Start must run first, since Play and Mute read
 * those static fields.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public AudioSource _music;
    public AudioSource[] _sfx;

    public static AudioSource pubMusic;
    public static AudioSource[] pubSfx;

    /// <summary>
    /// Mute Levels
    /// 0 - No Mutes
    /// 1 - Mute Music
    /// 2 - Mute SFX
    /// </summary>
    private int mute = 0;

    // Start is called before the first frame update
    void Start()
    {
        pubMusic = _music;
        pubSfx = _sfx;
    }

    public static void Play()
    {
        if (!pubMusic.isPlaying)
        {
            pubMusic.Play();
        }
    }

    /// <summary>
    /// Level 0 restores full music volume and enables every SFX source; 1 silences music but keeps
    /// SFX; 2 silences music and disables SFX. Other values change nothing.
    /// </summary>
    public static void Mute(int muteLevel)
    {
        if (muteLevel == 0)
        {
            pubMusic.volume = 1.0f;
            for (int i = 0; i < pubSfx.Length; i++)
            {
                pubSfx[i].enabled = true;
            }
        }
        else if (muteLevel == 1)
        {
            pubMusic.volume = 0.0f;
            for (int i = 0; i < pubSfx.Length; i++)
            {
                pubSfx[i].enabled = true;
            }
        }
        else if (muteLevel == 2)
        {
            pubMusic.volume = 0.0f;
            for (int i = 0; i < pubSfx.Length; i++)
            {
                pubSfx[i].enabled = false;
            }
        }
    }
}
