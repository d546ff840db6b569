/*
 * Runs an endless side-scrolling run. Each time the player walks off the right edge, the player is
 * wrapped to the left and a new random level is built under LevelLayer. A level is made of one
 * random prefab plus scattered grass, sticks, bottles and sometimes a screen. A two-step quit is
 * also handled: Escape arms it for five seconds and shows quitText, Return then quits, and a
 * second Escape disarms it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DryGameCont : MonoBehaviour
{

    public DryPlayerCont Man;

    public GameObject[] DryLevels;
    public GameObject LevelLayer;
    public CloudParalax Background;

    /// <summary>
    /// 1 while a quit is armed and 0 otherwise. It is set by quitLevelCoolDown and by the second
    /// Escape.
    /// </summary>
    int quitLevel;
    public Text quitText;

    Coroutine quitRoutine;

    // Start is called before the first frame update
    void Start()
    {
        ChangeLevel();
    }

    // Update is called once per frame
    void Update()
    {
        if (Man.transform.position.x > 9)
        {
            ChangeLevel();
            // Wrapping by 18 keeps the player's overshoot: x = 9.1 becomes -8.9, which is just
            // inside the left clamp at -8.6 below.
            Man.transform.position = new Vector2(Man.transform.position.x - 18, Man.transform.position.y);
        }

        if (Man.transform.position.x < -8.6f)
        {
            Man.transform.position = new Vector2(-8.6f, Man.transform.position.y);
        }



        if (quitLevel == 1)
        {
            quitText.enabled = true;
        }
        else
        {
            quitText.enabled = false;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(quitLevel == 0)
            {
                quitRoutine = StartCoroutine(quitLevelCoolDown());
            }
            else if(quitLevel == 1)
            {
                // Stopping the coroutine keeps its earlier 5-second timer from resetting quitLevel
                // after the quit is armed again.
                if (quitRoutine != null)
                {
                    StopCoroutine(quitRoutine);
                }
                quitLevel = 0;
            }
           
           
           
        }

        if(Input.GetKeyUp(KeyCode.Return))
        {
            if(quitLevel == 1)
            {
                print("quit");
                Application.Quit();

            }
        }


    }

    IEnumerator quitLevelCoolDown()
    {
        quitLevel = 1;
        yield return new WaitForSeconds(5);
        quitLevel = 0;

    }

    void ChangeLevel()
    {
        ClearLevel();
        // The int overload excludes the upper bound, so any index from 0 to Length - 1 can be
        // picked.
        GameObject go = Instantiate(DryLevels[Random.Range(0, DryLevels.Length)]);
        go.transform.SetParent(LevelLayer.transform);
        SpawnDetails();
    }

    void ClearLevel()
    {
        // The old children are removed only at the end of the frame, so for that one frame they
        // exist alongside the new level.
        foreach (Transform child in LevelLayer.transform)
        {
            Destroy(child.gameObject);
        }

        Background.resetBackgrounds();
    }

    void SpawnDetails()
    {
        genBackGrass();
        genFrontGrass();
        genSpikes();
        genBottles();
        // Values 0 to 4 are possible, so the screen appears about one time in five.
        if(Random.Range(0, 5) == 1)
        {
            genScreen();
        }
    }

    void genScreen()
    {
        GameObject go = Instantiate(Resources.Load("Screen") as GameObject);
        go.GetComponent<ScreenController>().ScreenText = string.Empty;
        // The int overloads give whole-number x from -8 to 7, and whole-degree tilts from -15 to
        // 14.
        go.transform.position = new Vector2(Random.Range(-8, 8), Random.Range(-1.7f, -0.7f));
        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-15, 15)));
        go.transform.SetParent(LevelLayer.transform);
    }

    void genBottles()
    {
        int amt = Random.Range(0, 4);
        for(int i = 0; i < amt; i++)
        {
            GameObject go = Instantiate(Resources.Load("Bottle_Empty") as GameObject);
            go.transform.SetParent(LevelLayer.transform);
            go.transform.position = new Vector2(Random.Range(-9f, 9f), -3.4f);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-180, 180)));
        }
    }

    void genBackGrass()
    {
        // Produces 10 to 29 blades, since the int upper bound is excluded.
        int amt = Random.Range(10, 30);
        for (int i = 0; i < amt; i++)
        {
            GameObject go = Instantiate(Resources.Load("Grass") as GameObject);
            go.transform.SetParent(LevelLayer.transform);
            go.transform.localScale = new Vector2(Random.Range(1f, 1.75f), Random.Range(10f, 30f));
            go.transform.position = new Vector2(Random.Range(-9f, 9f), -3.85f);
            // A random start time and speed keep the blades from swaying in step.
            go.GetComponent<Animator>().Play("GrassWobble", 0, Random.Range(0.0f, 4.0f));
            go.GetComponent<Animator>().speed = Random.Range(0.2f, 1.0f);
        }
    }

    void genSpikes()
    {
        // Produces 1 to 6 sticks. Their x range of plus or minus 10.2 lets some stand just past
        // the screen edges.
        int amt = Random.Range(1, 7);
        for (int i = 0; i < amt; i++)
        {
            GameObject go = Instantiate(Resources.Load("Stick") as GameObject);
            go.transform.SetParent(LevelLayer.transform);
            go.transform.localScale = new Vector2(Random.Range(1.5f, 2.5f), Random.Range(10, 40));
            go.transform.position = new Vector2(Random.Range(-10.2f, 10.2f), -3.85f);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-60, 60)));
        }
    }

    void genFrontGrass()
    {
        int amt = Random.Range(2, 7);
        for (int i = 0; i < amt; i++)
        {
            GameObject go = Instantiate(Resources.Load("Grass") as GameObject);
            go.transform.SetParent(LevelLayer.transform);
            // The float overload gives widths from 1.5 to 3. The int overload gives heights of 25
            // to 49.
            go.transform.localScale = new Vector2(Random.Range(1.5f, 3), Random.Range(25, 50));
            go.transform.position = new Vector2(Random.Range(-9f, 9f), -5f);
            go.GetComponent<Animator>().Play("GrassWobble", 0, Random.Range(0.0f, 4.0f));
            go.GetComponent<Animator>().speed = Random.Range(0.2f, 1.0f);
            // Moving these blades to the Front sorting layer draws them in front of the other
            // scenery.
            go.GetComponent<SpriteRenderer>().sortingLayerName = "Front";
            go.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
    }

}
