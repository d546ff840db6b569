/*
 * Invisible one-shot spawner: it drops its own sprite in Awake, then in Start places a floppy item
 * at its position under LevelLayer (1 in 10 chance, only while the player holds no disks) and
 * destroys itself.
 */
using UnityEngine;

public class FloppySpawner : MonoBehaviour
{

    private void Awake() {
        Destroy(GetComponent<SpriteRenderer>());
    }
    void Start()
    {
        if(PlayerController.disks <= 0){
            if(UnityEngine.Random.Range(0,10) == 1){
                SpawnFloppy();
            }
        }
        Destroy(gameObject);
    
    }

    private GameObject SpawnFloppy(){

        GameObject newFloppy;
        newFloppy = Instantiate(Resources.Load("Items/floppy") as GameObject);
        newFloppy.transform.position = transform.position;
        newFloppy.transform.SetParent(GameObject.Find("LevelLayer").transform);

        return newFloppy;

    }

}
