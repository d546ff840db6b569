using UnityEngine;

public class FloppySpawner : MonoBehaviour
{

    private void Awake() {
        Destroy(GetComponent<SpriteRenderer>());
    }
    void Start()
    {
        if(PlayerController.disks <= 0){
            int i = UnityEngine.Random.Range(0,10);
            if(i == 1){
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
