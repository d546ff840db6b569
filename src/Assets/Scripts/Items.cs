using UnityEngine;

public class Items : MonoBehaviour
{
    public GameObject[] items;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public GameObject spawnItem()
    {
        // The int overload of Random.Range excludes its upper bound, so every element can be
        // picked.
        return Instantiate(items[UnityEngine.Random.Range(0,items.Length)]);
    }

    
}
