/*
 * Runs the endless river loop. Whenever the boat crosses the right edge, Update calls ChangeLevel,
 * which clears LevelLayer, picks the next screen and wraps boat and man back to the left. That
 * screen is a chained follow-up, the end level, a picked or random special level, or an empty
 * stretch dressed by SpawnDetails. Self-restarting coroutines drop bottles, upgrade items, drones
 * and rain changes on timers, gated by canSpawn, which Update recomputes each frame from a
 * per-screen object cap. It also drives the read and write message panels, their send checks and
 * DBM calls, the spell embue timer, the writing cooldown in TimeLeft, and the quit, mute and clock
 * keys, exposing TimeLeft, inLetter, spells and currentLevel as statics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* This script controls and maintains most of the game:
    Controls Level Changes, Manages UI, Controls the Database Manager and Music, Controls the effects, Manages message generation and writing, Performs the reset. 
 */

public class GameCont : MonoBehaviour
{   
    public DBManager DBM;
    public GameObject Boat;
    public GameObject Man;
    public CloudParalax Background;
    public GameObject clock;
    /// <summary>
    /// Seconds until another message may be written; Update counts it down and clamps it at 0, and
    /// sending a bottle sets it to 40.
    /// </summary>
    public static float TimeLeft;
    /// <summary>
    /// Screens the player must travel before the end level can appear; ResetGame adds the distance
    /// already travelled to it.
    /// </summary>
    private int endDistance = 75;
    /// <summary>
    /// Screens passed by looping; picked levels do not add to it, and its first step to 1 starts
    /// the bottle and item spawners and the music.
    /// </summary>
    private int distance;
    /// <summary>
    /// Half-width of the play area: crossing +boundary builds a new screen and shifts boat and man
    /// left by twice this value.
    /// </summary>
    private float boundary = 9.8f;

    /// <summary>
    /// Distance at which CheckWayStation makes Levels[6] available again after a Waystation level
    /// was chosen.
    /// </summary>
    private int lastWayStation;
    /// <summary>
    /// Empty screens since the last special level; at five, the next screen is forced to be
    /// special.
    /// </summary>
    private int nothingDelta;
    /// <summary>
    /// Special levels in a row; at two, the next screen is forced to be empty.
    /// </summary>
    private int somethingDelta;

    public Text UITextOutput;
    public Text UINameOutput;
    public Text UIViewOutput;

    public GameObject OS;

	/// <summary>
	/// True while the write panel, the read panel or the OS is open; Update sets it every frame
	/// before any key handling reads it.
	/// </summary>
	public static bool inLetter = false;

    public Text screenText;
    public GameObject doorText;

    public GameObject[] Levels;
    public Transform LevelLayer;
    public GameObject[] Items;

    public ParticleSystem rain;
    public ParticleSystem stars;
    public int rainAmount;

    public AudioSource rainsounds; 
    private float newRainVolume;
    private float OldRainVolume;

    /// <summary>
    /// Cycles 0, 1, 2 on the M key and is passed to Music.Mute.
    /// </summary>
    private int muteLevel;

    private bool messageLoaded;
    public GameObject messagePanel;
    public Animator ReadMessageAnimation;
    public GameObject letterImage;
    public int currentMessageID;

    //Write
    private bool writeMessageLoaded;
    public GameObject writeMessagePanel;
    public Animator writeMessageAnimation;
    public InputField inputTextField;
    public Text inputText;
    public InputField inputNameField;
    public Text remainingCharText;

    public string[] textPrompts;
    /// <summary>
    /// Compared against uppercased text, so an entry can only match if it is itself uppercase.
    /// </summary>
    public string[] badwords;

    /// <summary>
    /// Filled from publicSpells in Start so static code can read it; matching uppercases the
    /// player's text, so entries need to be uppercase.
    /// </summary>
    public static string[] spells;
    public string[] publicSpells;
    /// <summary>
    /// Indexed in parallel with spells, so it must have at least as many entries.
    /// </summary>
    public string[] spellDescs;

    public static string currentLevel;
    /// <summary>
    /// Level queued by a LevelController chain or by the ending; while set, ChangeLevel spawns it
    /// instead of choosing one.
    /// </summary>
    private GameObject nextLevel;
    /// <summary>
    /// Count of special levels chosen by getLevel, Waystations excluded; together with distance it
    /// gates the end level.
    /// </summary>
    private int levelsVisited;

    /// <summary>
    /// Bottles and items spawned on the current screen; ClearLevel resets it and Update compares it
    /// with objLimit.
    /// </summary>
    private int objectsSpawned;
    private int objLimit = 4;
    private bool canSpawn = true;

    /// <summary>
    /// 0 normally, 1 during the five-second window in which Return quits.
    /// </summary>
    private int quitLevel;
    private Coroutine quitRoutine;
    public Text quitText;
    /// <summary>
    /// Interpolation factor for the rain volume fade, advanced in Update.
    /// </summary>
    private float t;

    void Start()
    {

        messagePanel.SetActive(false);
        writeMessagePanel.SetActive(false);


        spells = publicSpells;



        // Index 0 is the empty filler screen and is never marked done, so the reset starts at 1.
        for (int i = 1; i < Levels.Length; i++ )
        {      
            if (Levels[i].GetComponent<LevelController>())
            {
                Levels[i].GetComponent<LevelController>().done = false;
            }
        }
        // The first screen goes through the picked-level path, which marks index 11 done but
        // leaves distance at 0.
        ChangeLevel(11);

        // GameObject.Find only returns active objects, so DoorAfterGlow must exist and be active
        // when the game starts.
        GameObject.Find("DoorAfterGlow").SetActive(false);

        // Bottle and item spawners are not started here; ChangeLevel starts them when distance
        // first reaches 1.
        StartCoroutine(changeRain());
        StartCoroutine(SpawnDrone());

    }

    /// <summary>
    /// Every 30–49 seconds tries to drop a message bottle at a screen edge, then starts itself
    /// again, so one chain runs for the rest of the game.
    /// </summary>
    IEnumerator SpawnBottle()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(30,50));

        if (canSpawn)
        {

            float[] spawnPoints = { -9.2f, 9.2f };
            GameObject bottle;
            bottle = Instantiate(Resources.Load("Items/Bottle") as GameObject);
            bottle.transform.SetParent(LevelLayer);
            // When the man is near the left edge the bottle always enters on the right, away from
            // him.
            if (Man.transform.position.x < -5f)
            {
                bottle.transform.position = new Vector2(spawnPoints[1], -1.65f);
            }
            else
            {
                bottle.transform.position = new Vector2(spawnPoints[UnityEngine.Random.Range(0, 2)], -1.65f);
            }

            // Waits for the bottle to finish loading its message data before it is pushed or
            // counted.
            yield return StartCoroutine(bottle.GetComponent<Bottle>().GenData());

            // Only right-edge bottles get a steady 0.5 leftward force to carry them onto the
            // screen; left-edge ones get none.
            if (bottle.transform.position.x > 0f)
            {
                bottle.AddComponent<ConstantForce2D>();
                bottle.GetComponent<ConstantForce2D>().force = new Vector2(-0.5f, 0f);
            }

            objectsSpawned+=1;

        }

        StartCoroutine(SpawnBottle());

    }

    /// <summary>
    /// Every 30–179 seconds offers a random upgrade the boat does not yet have; a duplicate roll
    /// returns -1 and that round is skipped until the next wait.
    /// </summary>
    IEnumerator SpawnItem()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(30, 180));

        int itemGen = checkUpgrades();

        if (itemGen != -1 && canSpawn)
        {
            genItem(itemGen);
            objectsSpawned += 1;
        }

        StartCoroutine(SpawnItem());
    }

    /// <summary>
    /// Places Items[ID] at x ±9.7 on the water with the same side rule as bottles, and pushes
    /// right-side items left with a force of 3.
    /// </summary>
    void genItem(int ID)
    {
        float[] spawnPoints = { -9.7f, 9.7f };
        GameObject item = Instantiate(Items[ID]);
        item.transform.SetParent(LevelLayer);

        if(Man.transform.position.x < -5f)
        {
            item.transform.position = new Vector2(spawnPoints[1], -1.65f);
        }
        else
        {
            item.transform.position = new Vector2(spawnPoints[UnityEngine.Random.Range(0, 2)], -1.65f);
        }

        if (item.transform.position.x > 0f)
        {
            item.AddComponent<ConstantForce2D>();
            item.GetComponent<ConstantForce2D>().force = new Vector2(-3f, 0f);
        }


    }

    /// <summary>
    /// Draws an index from 1 to Items.Length − 1, so Items[0] is never offered, and returns -1 if
    /// the boat's Upgrades already hold it. E.g. Upgrades {2, 5} with a roll of 5 gives -1, a roll
    /// of 3 gives 3.
    /// </summary>
    int checkUpgrades()
    {
        int newItem = UnityEngine.Random.Range(1, Items.Length);

        int newCheck = 0;

        for(int i = 0; i < Boat.GetComponent<BoatController>().Upgrades.Count; i++)
        {
            if(Boat.GetComponent<BoatController>().Upgrades[i] == newItem)
            {
                Debug.Log("ALREADY GOT");
                newCheck = -1;
            }
        }

        if(newCheck !=-1)
        {
            newCheck = newItem;
            print(newCheck + "NEW ITEM");
        }
        else
        {
            print(newCheck + "ALREADY GOT ITEM - REROLL");
        }

        
        

        return newCheck;
    }

    /// <summary>
    /// Every 60–179 seconds sends one drone from x = ±15 at a random height; a drone starting on
    /// the right gets direction 0, on the left direction 1, then the coroutine reschedules itself.
    /// </summary>
    IEnumerator SpawnDrone()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(60, 180));

        float[] spawnPoints = { -15f, 15f };

        GameObject drone = Instantiate(Resources.Load("Drone") as GameObject);
        drone.transform.SetParent(LevelLayer);
        drone.transform.position = new Vector2(spawnPoints[UnityEngine.Random.Range(0, 2)], UnityEngine.Random.Range(4.4f,2.5f));
        
        if(drone.transform.position.x > 0f)
        {
            drone.GetComponent<DroneController>().direction = 0;
        }
        else
        {
            drone.GetComponent<DroneController>().direction = 1;
        }



        StartCoroutine(SpawnDrone());
    }

    /// <summary>
    /// Spawns a burst of drones at once with the same side and direction rule as SpawnDrone,
    /// without scheduling anything.
    /// </summary>
    public void DESES()
    {
        for(int i = 0; i < UnityEngine.Random.Range(5, 15); i++)
        {
            float[] spawnPoints = { -15f, 15f };

            GameObject drone = Instantiate(Resources.Load("Drone") as GameObject);
            drone.transform.SetParent(LevelLayer);
            drone.transform.position = new Vector2(spawnPoints[UnityEngine.Random.Range(0, 2)], UnityEngine.Random.Range(4.4f, 2.5f));
            
            if (drone.transform.position.x > 0f)
            {
                drone.GetComponent<DroneController>().direction = 0;
            }
            else
            {
                drone.GetComponent<DroneController>().direction = 1;
            }
            
        }
    }

    /// <summary>
    /// Restarts the route without reloading the scene: every special level except the one named
    /// Level 11 is freed again, boat and man return to their start spots, and the goal moves a full
    /// span on. E.g. distance 80 and endDistance 75 give a new endDistance of 155.
    /// </summary>
    public void ResetGame()
    {
        print("MAP RESET");
        for (int i = 1; i < Levels.Length; i++ )
        {
            if (Levels[i].GetComponent<LevelController>() && Levels[i].name != "Level 11")
            {
                Levels[i].GetComponent<LevelController>().done = false;
            }
        }

        Man.transform.position = new Vector2(1.2f, -1.16f);
        Boat.transform.position = new Vector2(-7.8f, -0.933f);
        levelsVisited = 0;
        endDistance = distance + endDistance;
        ChangeLevel(11);

    }

    /// <summary>
    /// Builds the next screen. The end level takes precedence once enough specials were visited and
    /// distance is reached; then a queued nextLevel; then an explicit pickLevel; otherwise the
    /// pacing rules choose. The queued and pacing paths add one to distance, a picked level does
    /// not.
    /// </summary>
    private void ChangeLevel(int pickLevel = -1)
    {
        // Clearing first also resets the per-screen spawn count before anything new is placed.
        ClearLevel();

        print("Distance: " + distance);

        // With, say, 12 Levels entries the player needs 9 special visits plus endDistance screens
        // before Level 21 is queued.
        if(levelsVisited >= Levels.Length - 3 && distance >= endDistance)
        {
            nextLevel = Resources.Load("Levels/Level 21") as GameObject;
        }

        // Clears leftover rain, stars (at night) and motor smoke particles so they do not carry
        // over into the new screen.
        if (!DayNight.day)
        {
            stars.Clear();
        }
        rain.Clear();

        if(GameObject.Find("Motor_Smoke"))
        {
            GameObject.Find("Motor_Smoke").GetComponent<ParticleSystem>().Clear();
        }
        

        GameObject newLevel;

        if(nextLevel == null)
        {

            // A picked level skips pacing, the waystation check and distance, and is just marked
            // done.
            if (pickLevel != -1)
            {
                newLevel = Instantiate(Levels[pickLevel]);
                newLevel.transform.SetParent(LevelLayer);
                Levels[pickLevel].GetComponent<LevelController>().done = true;
            }
            else
            {
                if (nothingDelta >= 5)
                {
                    newLevel = Instantiate(Levels[getLevel()]);

                }
                else
                {
                    // After two special levels in a row an empty screen is forced; unlike the
                    // random empty case it gets no floppy spawner or motorboat chance.
                    if(somethingDelta >= 2)
                    {
                        newLevel = Instantiate(Levels[0]);
                        SpawnDetails();
                        nothingDelta++;
                        somethingDelta = 0;
                    }
                    else
                    {

                        // Otherwise Range(0, 3) returns 0, 1 or 2, giving a special level one time
                        // in three.
                        if (UnityEngine.Random.Range(0, 3) == 1)
                        {
                            newLevel = Instantiate(Levels[getLevel()]);
                            somethingDelta++;
                        }
                        else
                        {
                            newLevel = Instantiate(Levels[0]);
                            SpawnDetails();
                            nothingDelta++;
                            somethingDelta = 0;

                            // The floppy spawner decides for itself whether a floppy actually
                            // appears.
                            Instantiate(Resources.Load("floppySpawner") as GameObject);

                            // One in 25 empty screens also offers the motorboat.
                            if (UnityEngine.Random.Range(0,25) == 1)
                            {
                                SpawnMotorBoat();
                            }

                        }
                    }
                }

                // The level for this screen is already chosen, so re-enabling the waystation here
                // only affects later picks.
                CheckWayStation();
                distance++;
                newLevel.transform.SetParent(LevelLayer);
            }



            // A LevelController with its own nextLevel chains screens, and the chain is followed
            // before any new random choice.
            if (newLevel.GetComponent<LevelController>())
            {
                if (newLevel.GetComponent<LevelController>().nextLevel != null)
                {
                    nextLevel = newLevel.GetComponent<LevelController>().nextLevel;
                }
                else
                {
                    nextLevel = null;
                }
            }
            else
            {
                nextLevel = null;
            }

        }
        else
        {
            // Queued levels bypass getLevel, so they are not marked done and do not count toward
            // levelsVisited.
            newLevel = Instantiate(nextLevel);
            newLevel.transform.SetParent(LevelLayer);
            distance++;

            if (newLevel.GetComponent<LevelController>())
            {
                if (newLevel.GetComponent<LevelController>().nextLevel != null)
                {
                    nextLevel = newLevel.GetComponent<LevelController>().nextLevel;
                }
                else
                {
                    nextLevel = null;
                }
            }
            else
            {
                nextLevel = null;
            }

        }



        // Instantiated objects carry Unity's "(Clone)" suffix in their name.
        currentLevel = newLevel.name;

        // distance only grows, so this runs once per game; ResetGame does not start the spawners
        // again.
        if (distance == 1)
        {
            
            StartCoroutine(SpawnBottle());
            StartCoroutine(SpawnItem());
            Music.Play();
        }
    }

    /// <summary>
    /// Picks a random special level from index 1 up; if it is done, takes the highest-index level
    /// not yet done, and if none are left falls back to 0, the empty screen. Resets nothingDelta
    /// either way.
    /// </summary>
    int getLevel()
    {
        int newLevel = 0;

        nothingDelta = 0;

        int value = UnityEngine.Random.Range(1, Levels.Length);

        if (Levels[value].GetComponent<LevelController>().done)
        {
            for(int i = 1; i < Levels.Length; i++)
            {
                if (!Levels[i].GetComponent<LevelController>().done)
                {
                    newLevel = i;
                }
            }
        }
        else
        {
            newLevel = value;
        }


        if (Levels[newLevel].GetComponent<LevelController>())
        {
            Levels[newLevel].GetComponent<LevelController>().done = true;

            // A Waystation re-enables three screens later and is not counted as a visit, e.g.
            // chosen at distance 20, CheckWayStation frees Levels[6] again from distance 23.
            if(Levels[newLevel].GetComponent<Waystation>())
            {
                lastWayStation = distance + 3;
            }
            else
            {
                levelsVisited++;
            }
        }

        

        return newLevel;

    }

    /// <summary>
    /// Destroy runs at the end of the frame, so the old objects still exist while the new screen is
    /// being built.
    /// </summary>
    void ClearLevel()
    {
        objectsSpawned = 0;
        foreach (Transform child in LevelLayer)
        {
            Destroy(child.gameObject);
        }

        if(screenText.gameObject.activeSelf)
        {
            screenText.gameObject.SetActive(false);
        }

        if(doorText.activeSelf)
        {
            doorText.SetActive(false);
        }

        Background.resetBackgrounds();

    }

    /// <summary>
    /// Leaves the river for the control room: clears the screen, forces daytime and locks DayNight
    /// changes, hides boat and rain, and drops the man in from y = 4.
    /// </summary>
    public void GoToControlRoom()
    {
        ClearLevel();
        DayNight.day = true;
        DayNight.canChange = false;
        GameObject newLevel = Instantiate(Resources.Load("levels/controlroom") as GameObject);
        newLevel.transform.SetParent(LevelLayer);
        Boat.SetActive(false);
        rain.gameObject.SetActive(false);
        Man.transform.position = new Vector3(0, 4, 0);
        
    }

    private void CheckWayStation()
    {
        
            if (distance >= lastWayStation)
            {
                Levels[6].GetComponent<LevelController>().done = false;
            }
        

    }

    /// <summary>
    /// Opens the OS panel only when status is true and OperatingSystem.done is false; a false
    /// status changes nothing.
    /// </summary>
    public void ActivateOS(bool status)
    {
        if(status && !OperatingSystem.done)
        {
            OS.SetActive(true);
        }
    }

    /// <summary>
    /// Dresses an empty screen with 1–4 grass spawners, 0–2 sticks of random size, position and
    /// tilt, a 1 in 9 chance of a rock, and then either a 1 in 9 screen or else a 1 in 19 monolith.
    /// </summary>
    private void SpawnDetails(){

        int amountOfGrass = UnityEngine.Random.Range(1,5);

        for(int i = 0; i < amountOfGrass; i++)
        {
            GameObject newGrass;
            newGrass = Instantiate(Resources.Load("GrassSpawner") as GameObject);
            newGrass.transform.SetParent(LevelLayer);  
        }

        // Stick Generation

        int amountOfSticks = UnityEngine.Random.Range(0,3);

        for(int i = 0; i < amountOfSticks; i++)
        {
            GameObject newStick;
            newStick = Instantiate(Resources.Load("Stick") as GameObject);
            newStick.transform.SetParent(LevelLayer);
            newStick.transform.localScale = new Vector2(UnityEngine.Random.Range(1f, 1.5f), UnityEngine.Random.Range(5,20));
            newStick.transform.position = new Vector2(UnityEngine.Random.Range(-10.2f, 10.2f), -2.1f);
            newStick.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, UnityEngine.Random.Range(-60, 60)));

        }

        if(UnityEngine.Random.Range(1,10) == 1)
        {
            GameObject[] options = { Resources.Load("Rock1") as GameObject, Resources.Load("Rock2") as GameObject, Resources.Load("Rock3") as GameObject };
            int amountOfRocks = UnityEngine.Random.Range(1,2);
            for(int i = 0; i < amountOfRocks;i++)
            {
                GameObject newRock;
                newRock = Instantiate(options[UnityEngine.Random.Range(0,options.Length)]);
                newRock.transform.SetParent(LevelLayer);
                newRock.transform.position = new Vector2(UnityEngine.Random.Range(-5f, 5f), -2.2f);
                
            }
        }

        if(UnityEngine.Random.Range(1,10) == 1)
        {
            SpawnScreen();
        }
        else if(UnityEngine.Random.Range(1,20) == 1)
        {
            GameObject newMonolith;
            newMonolith = Instantiate(Resources.Load("Monolith") as GameObject);
            newMonolith.transform.SetParent(LevelLayer);
            newMonolith.transform.position = new Vector2(UnityEngine.Random.Range(0f,5f),UnityEngine.Random.Range(-2.25f,0.7f));
            newMonolith.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, UnityEngine.Random.Range(-5, 5)));


        }

    }

    /// <summary>
    /// Skipped once upgrade 5 is in the boat's Upgrades list.
    /// </summary>
    private void SpawnMotorBoat()
    {
        if(!Boat.GetComponent<BoatController>().Upgrades.Contains(5)){
            GameObject Mboat;
            Mboat = Instantiate(Resources.Load("Items/Motorboat") as GameObject);
            Mboat.transform.SetParent(LevelLayer);
            Mboat.transform.position = new Vector2(UnityEngine.Random.Range(0f, 5f), -1.8f);
        }
    }

    
    //This function is just the logic for spawning a new screen - It picks between spells, passwords, or just nothing
    private void SpawnScreen()
    {
        GameObject newScreen;
        newScreen = Instantiate(Resources.Load("Screen") as GameObject);
        // Four in five screens show a spell and start a 30-second embue window; of the rest, half
        // show a password and half stay blank.
        if(UnityEngine.Random.Range(0,5) != 1)
        {
            int i = UnityEngine.Random.Range(0, spells.Length);
            screenText.color = Color.white;
            newScreen.GetComponent<ScreenController>().ScreenText = "WRITE '<b>" + spells[i] + "</b>'";
            newScreen.GetComponent<ScreenController>().desc = spellDescs[i];
            StartCoroutine(embueCooldown());
        }
        else if(UnityEngine.Random.Range(0,2) == 1)
        {
            // The password comes through DBM's coroutine, which is handed screenText.
            StartCoroutine(DBM.ReadPassword(screenText));
        }


        newScreen.transform.position = new Vector2(UnityEngine.Random.Range(-5.15f, 5.15f),UnityEngine.Random.Range(-1.1f, 0.7f));
        newScreen.transform.SetParent(LevelLayer);
    }

    /// <summary>
    /// Allows one spell message to be sent for 30 seconds; sending a spell clears the flag early.
    /// </summary>
    IEnumerator embueCooldown()
    {
        PlayerController.embued = true;

        yield return new WaitForSeconds(30);

        PlayerController.embued = false;
    }

    /// <summary>
    /// Per-frame checks run in a fixed order, and inLetter is settled before any key handling reads
    /// it.
    /// </summary>
    void Update()
    {
        // canSpawn is true only below the cap of four per screen and when the current
        // LevelController allows spawning, or when there is none.
        if(objectsSpawned < objLimit)
        {
            if (FindObjectOfType<LevelController>())
            {
                if (FindObjectOfType<LevelController>().spawnItem)
                {
                    canSpawn = true;
                }
                else
                {
                    canSpawn = false;
                }
            }
            else
            {
                canSpawn = true;
            }
            
        }
        else
        {
            canSpawn = false;
        }

        if(writeMessageLoaded || messageLoaded || OS.activeSelf)
        {
            inLetter=true;
        }
        else
        {
            inLetter=false;
        }

        // Fades rain volume from OldRainVolume toward the target: t grows 0.5 per second and Lerp
        // clamps at 1, so the fade takes about two seconds; past 5, t wraps to 0 and the fade
        // restarts.
        if(rainsounds.volume != newRainVolume)
        {
            rainsounds.volume = Mathf.Lerp(OldRainVolume, newRainVolume, t);

           
            if(t>5f)
            {
                t = 0f;
            }
            else
            {
                t += 0.5f*Time.deltaTime;
            }
        }
        else
        {
            t = 0;
        }

// Looping
        if (Boat.transform.position.x > boundary)
        {
       
            // E.g. the boat at x 9.9 moves to 9.9 − 19.6 = −9.7, and the man shifts by the same
            // amount so their spacing holds.
            ChangeLevel();
            Boat.transform.position = new Vector2(Boat.transform.position.x - (boundary*2), Boat.transform.position.y);
            Man.transform.position = new Vector2(Man.transform.position.x - (boundary*2), Man.transform.position.y);
        }

        if(quitLevel == 1)
        {
            quitText.enabled = true;
        }
        else
        {
            quitText.enabled = false;
        }

        // Quit, confirm and mute keys are ignored while a panel is open, so typing does not
        // trigger them.
        if(!inLetter)
        {
            // The first Escape opens a five-second quit window, a second Escape inside it cancels,
            // and Return inside it quits.
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                if(quitLevel == 0)
                {
                    quitRoutine = StartCoroutine(quitLevelCoolDown());
                }
                else if(quitLevel == 1)
                {
                    if(quitRoutine != null)
                    {
                        StopCoroutine(quitRoutine);
                    }
                    quitLevel = 0;
                }
            }
            
            if(Input.GetKeyUp(KeyCode.Return) & quitLevel == 1)
            {
                print("quit");
                Application.Quit();
            }

            if(Input.GetKeyUp(KeyCode.M))
            {
                if(muteLevel<2)
                {
                    muteLevel++;
                }
                else
                {
                    muteLevel = 0;
                }
                Music.Mute(muteLevel);
            }
        }


        // Shows typed against allowed characters, e.g. "12/200".
        remainingCharText.text = inputTextField.text.Length + "/" + inputTextField.characterLimit;

        if(TimeLeft <= 0f)
        {
            TimeLeft = 0f;
        }
        else
        {
            TimeLeft = TimeLeft - Time.deltaTime;
        }
        

        // Pressing Tab shows the clock; on release it fades again while the cooldown runs, or
        // opens the write panel once TimeLeft is 0.
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            clock.GetComponent<Animator>().SetTrigger("unfade");
        }

        if (Input.GetKeyUp(KeyCode.Tab) & !inLetter)
        {
            if(TimeLeft > 0f)
            {
                Debug.Log("Time left: " + TimeLeft);
                clock.GetComponent<Animator>().SetTrigger("fade");
            }
            else{
                writeMessage();
            }
            
        }

        // While writing, spell words turn the text red when embued, and Tab moves focus between
        // the message and name fields.
        if (writeMessageLoaded)
        {

            if(PlayerController.embued)
            {
                WritingSpell();
            }

            if (Input.GetKeyUp(KeyCode.Tab))
            {
                if (inputTextField.isFocused)
                {
                    inputNameField.Select();
                    inputNameField.ActivateInputField();
                }
                else if(inputNameField.isFocused)
                {
                    inputTextField.Select();
                    inputTextField.ActivateInputField();
                }
            }
        }
        rainControl();
    }

    IEnumerator quitLevelCoolDown()
    {
        quitLevel = 1;
        yield return new WaitForSeconds(5);
        quitLevel = 0;
    }

    /// <summary>
    /// Colours the draft red when its uppercased text contains any spell, black otherwise.
    /// </summary>
    private void WritingSpell()
    {
        string currentWriting = inputText.text.ToUpper();
        bool spell = false;

        for(int i = 0; i < spells.Length; i++)
        {   
            if(currentWriting.Contains(spells[i]))
            {
                spell = true;
            }
        }

        if(spell)
        {
            inputText.color = Color.red;
        }
        else
        {
            inputText.color = Color.black;
        }


    }

    /// <summary>
    /// Needs more than four characters. A message is held back if censorCheck finds a bad word, or
    /// if it holds a spell while not embued; a spell sent while embued uses up the embue. SEND
    /// plays either way, but only a passing message goes to DBM.
    /// </summary>
    public void SendMessageButton()
    {
        bool CanSend = true;

        if (inputTextField.text.Length > 4)
        {
            if(censorCheck(inputTextField.text, inputNameField.text))
            {
                
            }
            else
            {
                Debug.Log("SWEARING");
                CanSend=false;
            }

            for(int i = 0; i < spells.Length; i++)
            {
                if(inputTextField.text.ToUpper().Contains(spells[i]))
                {
                    if(PlayerController.embued)
                    {
                        Debug.Log("SPELL SENT");
                        PlayerController.embued = false;
                    }
                    else
                    {
                        Debug.Log("NOT EMBUED");
                        CanSend = false;
                    }
                }
            }

            if(CanSend)
            {
                StartCoroutine(DBM.WriteMessageToDB());
                writeMessageAnimation.SetTrigger("SEND");
            }
            else{writeMessageAnimation.SetTrigger("SEND");}

            
        }

        else
        {
            Debug.Log("NOT ENOUGH TEXT");
        }
    }

    /// <summary>
    /// Deletes the message whose id OpenMessage stored; after CloseMessage the id is 0.
    /// </summary>
    public void DestoryMessageButton()
    {
        StartCoroutine(DBM.DestoryFromDB(currentMessageID));
        
    }

    /// <summary>
    /// Opens the writer with a random prompt, empty fields, black text and the cursor in the
    /// message field.
    /// </summary>
    private void writeMessage()
    {

        writeMessageAnimation.SetTrigger("LOAD");

        writeMessageLoaded = true;
        inputTextField.placeholder.GetComponent<Text>().text = textPrompts[UnityEngine.Random.Range(0,textPrompts.Length)];
        writeMessagePanel.SetActive(true);

        inputTextField.text = string.Empty;
        inputNameField.text = string.Empty;
        inputText.color = Color.black;

        inputTextField.Select();
        inputTextField.ActivateInputField();

    }

    /// <summary>
    /// Shows a bottle's message, signature (prefixed "- " when present) and views, and keeps its id
    /// for DestoryMessageButton.
    /// </summary>
    public void OpenMessage(Bottle bottle)
    {
        messageLoaded = true;
        UITextOutput.text = bottle.message;

        if(bottle.signedname != string.Empty)
        {
            UINameOutput.text = "- " + bottle.signedname;
        }
        else
        {
            UINameOutput.text = string.Empty;
        }
        
        UIViewOutput.text = bottle.views;

        currentMessageID = bottle.id;

        messagePanel.SetActive(true);

    }

    /// <summary>
    /// Clears the read panel; unless destroy is set, the bottle is thrown back into the water.
    /// </summary>
    public void CloseMessage(bool destroy = false)
    {
        UITextOutput.text = string.Empty;
        UINameOutput.text = string.Empty;
        UIViewOutput.text = string.Empty;
        currentMessageID = 0;

        if(!destroy){ThrowBottle();}
        

        messagePanel.SetActive(false);
        messageLoaded = false;
    }

    /// <summary>
    /// Spawns a thrown bottle one unit above the man and launches it toward the screen centre, e.g.
    /// a man at x −3 throws right with force (500, 600), plus a random spin.
    /// </summary>
    private void ThrowBottle()
    {
        GameObject tBottle;
        tBottle = Instantiate(Resources.Load("ThrowingBottle") as GameObject);
        tBottle.transform.position = new Vector2(Man.transform.position.x, Man.transform.position.y + 1);

        tBottle.transform.SetParent(LevelLayer.transform);

        if(Man.transform.position.x < 0f)
        {
            tBottle.GetComponent<Rigidbody2D>().AddForce(new Vector2(500f,600f));
        }
        else
        {
            tBottle.GetComponent<Rigidbody2D>().AddForce(new Vector2(-500f,600f));
        }


        tBottle.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-40, 40));

    }


    /// <summary>
    /// Only a written message starts the 40-second cooldown and throws a bottle; cancelling just
    /// closes the panel.
    /// </summary>
    public void CloseWriteMessage(bool written)
    {
        
        writeMessagePanel.SetActive(false);
        writeMessageLoaded = false;
        if(written)
        {
            TimeLeft = 40f;
            ThrowBottle();
        }
    }

    /// <summary>
    /// Returns false if any bad word appears in the uppercased message or the uppercased name.
    /// </summary>
    private bool censorCheck(string messageWords, string nameWords)
    {
        bool CanSend = true;
        for(int i = 0; i < badwords.Length ; i++)
        {
            if(messageWords.ToUpper().Contains(badwords[i]))
            {
                CanSend = false;
            }
            else if(nameWords.ToUpper().Contains(badwords[i]))
            {
                CanSend = false;
            }
        }

        return CanSend;
    }

    /// <summary>
    /// Every 60–119 seconds picks a rain rate of 0–59 and a target volume scaled to under 0.7 (30
    /// gives 0.35), and records the current volume as the fade's start.
    /// </summary>
    IEnumerator changeRain()
    {
        OldRainVolume = rainsounds.volume;

        rainAmount = UnityEngine.Random.Range(0, 60);
        newRainVolume = (rainAmount/60f) *.7f;
        
        yield return new WaitForSeconds(UnityEngine.Random.Range(60, 120));
        StartCoroutine(changeRain());
    }

    /// <summary>
    /// Applied every frame so emission always follows the latest rainAmount.
    /// </summary>
    void rainControl()
    {
       var emission = rain.emission;
        emission.rateOverTime = rainAmount;
    }

    /// <summary>
    /// Spawns a named prefab from Resources/FX at pos; it is not parented to LevelLayer, so
    /// ClearLevel does not remove it.
    /// </summary>
    public static void FX(string name, Vector2 pos)
    {
        GameObject newFX;
        newFX = Instantiate(Resources.Load("FX/"+name) as GameObject);
        newFX.transform.position = pos;
    }

}
