/*
 * Plain per-level data: three public inspector fields and no behaviour of its own.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public bool done = false;
    public GameObject nextLevel;
    public bool spawnItem;
}
