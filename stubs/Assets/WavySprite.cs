// Stand-in for the third-party WavySprite effect: it holds the side that stays still and draws nothing.
using UnityEngine;

public class WavySprite : MonoBehaviour
{
    public enum objSides { Top, Bottom, Left, Right, None }

    public objSides staticSide = objSides.None;
}
