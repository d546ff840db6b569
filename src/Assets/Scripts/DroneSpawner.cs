/*
 * Swaps an editor marker for a DroneDown robot that has the same position and rotation, parented
 * to the level layer.
 */
using UnityEngine;

public class DroneSpawner : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject.GetComponent<SpriteRenderer>());
    }

    void Start()
    {
        GameObject g = Instantiate(Resources.Load("DroneDown") as GameObject);
        g.transform.position = transform.position;
        g.transform.rotation = this.transform.rotation;
        g.transform.SetParent(GameObject.Find("LevelLayer").transform);
    }
}
