/*
 * Builds a clump of one to four grass blades as its children, each with random height and its own
 * wobble phase and speed, then moves the clump to a random spot along the bank.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    void Start()
    {
        int amountOfGrass = UnityEngine.Random.Range(1,5);

        for(int i = 0; i < amountOfGrass; i++)
        {
            GameObject newGrass;
            newGrass = Instantiate(Resources.Load("Grass") as GameObject);
            newGrass.transform.SetParent(transform);
            newGrass.transform.localScale = new Vector2(1, UnityEngine.Random.Range(3f,15f));
            // Each blade sits 0.15–0.35 units further right per index, so later blades spread out.
            newGrass.transform.position = new Vector2(newGrass.transform.position.x + (UnityEngine.Random.Range(0.15f, 0.35f)*i), 0f);

            newGrass.GetComponent<Animator>().Play("GrassWobble", 0, UnityEngine.Random.Range(0.0f, 4.0f));

            newGrass.GetComponent<Animator>().speed = UnityEngine.Random.Range(0.2f, 1f);
        }

        // Blades were parented first, so they move with the clump and keep their spread.
        transform.position = new Vector2(UnityEngine.Random.Range(-10f, 10f), -2.1f);

    }



}
