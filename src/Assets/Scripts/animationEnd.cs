/*
 * Forwards a CloseWriteMessage call to GameCont, passing true.
 */
using UnityEngine;

public class animationEnd : MonoBehaviour
{
    public GameCont GC;

    public void CloseWriteMessage()
    {
        GC.CloseWriteMessage(true);
    }
}
