// Stand-in for the third-party CRTEffect camera effect: it holds the levels DayNight sets and draws nothing.
using UnityEngine;

public class CRTEffect : MonoBehaviour
{
    public Color darkestLevel = Color.black;
    public Color brightestLevel = Color.white;
    public Color darkestColor;
    public float saturation;
}
