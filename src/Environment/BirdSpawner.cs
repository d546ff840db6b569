/*
 * Spawns a bird at a marker point half the time, with a random horizontal flip.
 */
using UnityEngine;

public class BirdSpawner : MonoBehaviour
{
    void Awake()
    {
        // Removes the marker's own sprite, so it is visible in the editor but not in play.
        Destroy(GetComponent<SpriteRenderer>());
    }

    // Use this for initialization
    void Start()
    {
        // Random.Range(0, 2) returns 0 or 1, giving an even chance; the bird is parented to the
        // object named LevelLayer.
        if (Random.Range(0, 2) == 1)
        {
            GameObject newBird = Instantiate(Resources.Load("Bird") as GameObject);
            newBird.transform.position = transform.position;
            newBird.transform.SetParent(GameObject.Find("LevelLayer").transform);

            if (Random.Range(0, 2) == 1)
                newBird.GetComponent<SpriteRenderer>().flipX = true;
        }
    }
}
