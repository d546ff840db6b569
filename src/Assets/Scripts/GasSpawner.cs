/*
 * Same one-shot pattern for fuel: it hides its sprite, then, unless Motor.gas is -1, places a gas
 * item under LevelLayer with a 1 in 3 chance and destroys itself.
 */
using UnityEngine;

public class GasSpawner : MonoBehaviour
{
    private void Awake()
    {
        Destroy(GetComponent<SpriteRenderer>());
    }
    void Start()
    {
        if (Motor.gas != -1f)
        {
            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                SpawnGas();
            }
        }
        Destroy(gameObject);
    }

    private GameObject SpawnGas()
    {

        GameObject newGas;
        newGas = Instantiate(Resources.Load("Items/Gas") as GameObject);
        newGas.transform.position = transform.position;
        newGas.transform.SetParent(GameObject.Find("LevelLayer").transform);

        return newGas;

    }
}
