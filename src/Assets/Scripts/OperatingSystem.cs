/*
 * A text terminal screen that keeps its current screen in OSState and draws it with loadState,
 * mostly as a typed-out animation in the output Text. Each frame Update keeps the input field
 * focused and uppercases it; when Return is released and no animation is running, commit handles
 * the text, changes OSState and calls loadState again. Database work goes through DBM coroutines
 * that receive the output Text or other objects to fill in. The midnightDone and switchDone flags
 * send later menu choices to "already done" screens, and ShutDown resets the state and deactivates
 * the terminal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OperatingSystem : MonoBehaviour
{
    /// <summary>
    /// Its coroutines are handed the output Text, a string array or this component, and the results
    /// are read back from them.
    /// </summary>
    public DBManager DBM;
    public GameCont GC;
    public Text output;
    public InputField input;
    /// <summary>
    /// Shown as the count on the Midnight3 screen; this component is passed to DBM.UpdateMidnight
    /// just before that screen loads.
    /// </summary>
    public string midnightNum = "##";
    public static bool done = false;
    /// <summary>
    /// True while AnimateText is typing, and Update ignores Return during that time, so a command
    /// can't be submitted halfway through a screen.
    /// </summary>
    bool animating = false;
    /// <summary>
    /// Set when the Midnight3 screen is shown; after that, menu option 4 goes to MidnightDone
    /// instead of the confirmation prompt.
    /// </summary>
    bool midnightDone;
    GameObject theSwitch;
    /// <summary>
    /// Set when the Tap2 screen is shown; after that, menu option 3 goes to Tap3 instead of the
    /// prompt.
    /// </summary>
    bool switchDone;


    enum States
    {
        Menu,
        Telemetry,
        Notes,
        Midnight1,
        Midnight2,
        Midnight3,
        MidnightDone,
        Tap1,
        Tap2,
        Tap3,
        About,
        Help,
        Intro
    }

    /// <summary>
    /// ShutDown sets this back to Intro before deactivating, so the next activation opens on the
    /// welcome screen.
    /// </summary>
    States OSState = States.Intro;

    /// <summary>
    /// OnEnable runs on every activation, so the Switch lookup is refreshed and the screen for the
    /// current state is drawn again.
    /// </summary>
    private void OnEnable()
    {
        theSwitch = GameObject.Find("Switch");
        loadState();
    }

    /// <summary>
    /// Screens that take time to show end by starting a coroutine: AnimateText for fixed text, or a
    /// DBM call for Notes and Telemetry.
    /// </summary>
    private void loadState()
    {
        if(OSState == States.Menu)
        {
            StartCoroutine(AnimateText("1: Telemetry \n2: Notes \n3: Enable Switch \n4: Midnight.EXE \n5: About"));
        }
        else if (OSState == States.Telemetry)
        {
            StartCoroutine(getTelemetryNumbers());
        }
        else if (OSState == States.Intro)
        {
            StartCoroutine(AnimateText("Welcome to: " +
                "\n " +
                "\n**************************" +
                "\n********* ERWIN OS *******" +
                "\n**** MONITORING TOOLS ****" +
                "\n**************************" +
                "\n" +
                "\nPlease type 'INIT' to begin." +
                "\nType 'Help' for further commands."));
        }
        else if (OSState == States.Notes)
        {
            StartCoroutine(DBM.ReadNote(output));
        }
        else if (OSState == States.Midnight1)
        {
            StartCoroutine(AnimateText("Midnight.EXE will extinguish life across all known connected dimensions." +
                "\nDo you wish to continue?" +
                "\n" +
                "\nY\\N"));
        }
        else if (OSState == States.Midnight2)
        {
            StartCoroutine(AnimateText("CONFIRM PASSWORD:"));
        }
        else if (OSState == States.Midnight3)
        {
            // The flag is set as soon as the screen is drawn, not when Return is later pressed.
            midnightDone = true;
            StartCoroutine(AnimateText("EXE " + midnightNum + " of 100 running..." +
                "\n" +
                "\nPress Return."));
        }
        else if (OSState == States.MidnightDone)
        {
            StartCoroutine(AnimateText("Midnight.EXE already running in this dimension." +
                "\n" +
                "\nPress Return."));
        }
        else if (OSState == States.Tap1)
        {
            StartCoroutine(AnimateText("***TAP DEACTIVATION SERVICE***" +
                "\n" +
                "\nActivating and using the switch will sever the connection between worlds." +
                "\nDo you wish to continue?" +
                "\n" +
                "\nY\\N"));
        }
        else if (OSState == States.Tap2)
        {
            switchDone = true;
            StartCoroutine(AnimateText("Switch now enabled." +
                "\n" +
                "\nOnly use in event of an emergency." +
                "\n" +
                "\nPress Return."));
            // If using the reference cached in OnEnable throws, the switch is looked up again by
            // name and its Rigidbody2D constraints are removed that way.
            try
            {
                theSwitch.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            }
            catch
            {
                GameObject sw = GameObject.Find("Switch");
                sw.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            }
        } else if (OSState == States.Tap3)
        {
            StartCoroutine(AnimateText("Switch enabled." +
                "\n" + 
                "\nPress Return."));
        }
        else if (OSState == States.About)
        {
            string text = "*** Erwin OS *** " +
                "\nVersion 8.15 - ‘Midnight’" +
                "\n" +
                "\nOperating system used to monitor known linked dimensions." +
                "\n" +
                "\n“The act of destruction is just as beautiful and profound as the act of creation”" +
                "\n" +
                "\nCopyright © 1991.";
            StartCoroutine(AnimateText(text));
        }
        else if (OSState == States.Help)
        {
            StartCoroutine(AnimateText("Commands:" +
                "\n'BACK' - return to the menu" +
                "\n'HELP' - return to this page" +
                "\n'EXIT' - Shut down machine"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Uppercasing every frame lets commit compare the input only against uppercase literals
        // such as "BACK" or "Y".
        input.ActivateInputField();
        input.text = input.text.ToUpper();
        // GetKeyUp is true only on the frame the key is released, so one press submits once.
        if (Input.GetKeyUp(KeyCode.Return) && !animating)
        {
            commit(input.text);
        }

        // Notes accept free text up to 300 characters; every other screen accepts alphanumeric
        // input of at most 10 characters.
        if(OSState == States.Notes)
        {
            input.contentType = InputField.ContentType.Standard;
            input.characterLimit = 300;
        }
        else
        {
            input.contentType = InputField.ContentType.Alphanumeric;
            input.characterLimit = 10;
        }
    }

    /// <summary>
    /// BACK, EXIT and HELP are checked first with separate ifs, then the else-if chain runs on the
    /// state as it stands after them; for example, BACK from Notes sets Menu, and the Menu branch
    /// finds no match for "BACK". In the Help state only these three commands do anything.
    /// </summary>
    void commit(string inputText)
    {
        if(inputText == "BACK")
        {
            OSState = States.Menu;
            loadState();
        }
        if(inputText == "EXIT")
        {
            StartCoroutine(ShutDown());
        }
        if(inputText == "HELP" || inputText == "?")
        {
            OSState = States.Help;
            loadState();
        }
        // On the Intro screen only INIT or MENU lead on; any other text is ignored.
        if (OSState == States.Intro)
        {
            if (inputText == "INIT" || inputText == "MENU")
            {
                OSState = States.Menu;
                loadState();
            }
        }
        else if (OSState == States.Menu)
        {
            // These are independent ifs that test the same input, and no input matches more than
            // one of them.
            if (inputText == "1" || inputText == "TELEMETRY")
            {
                OSState = States.Telemetry;
                loadState();
            }
            if(inputText == "2" || inputText == "NOTES")
            {
                OSState = States.Notes;
                loadState();
            }
            if(inputText == "4" || inputText == "MIDNIGHT" || inputText == "MIDNIGHT.EXE")
            {
                if (!midnightDone)
                {
                    OSState = States.Midnight1;
                }
                else
                {
                    OSState = States.MidnightDone;
                }
                loadState();
            }
            if(inputText == "3" || inputText == "ENABLE" || inputText == "ENABLE SWITCH" || inputText == "SWITCH")
            {
                if (!switchDone)
                {
                    OSState = States.Tap1;
                }
                else
                {
                    OSState = States.Tap3;
                }
                loadState();
            }
            if(inputText == "5" || inputText == "ABOUT")
            {
                OSState = States.About;
                loadState();
            }
        }
        else if(OSState == States.Notes)
        {
            ///////////////////CENSOR
            output.text = inputText;
            // The note is echoed to the screen in every case but saved only when censorCheck
            // passes.
            if (censorCheck(output.text))
            {
                StartCoroutine(DBM.SaveNote(output.text));
            }
        }
        else if(OSState == States.Midnight1)
        {
            if (inputText == "Y" || inputText == "YES")
            {
                OSState = States.Midnight2;
                loadState();
            }
            else if (inputText == "N" || inputText == "NO")
            {
                OSState = States.Menu;
                loadState();
            }
        }
        else if(OSState == States.Midnight2)
        {
            // Any text entered here is treated as the password and checked asynchronously.
            StartCoroutine(PasswordCheck(inputText));
        }
        else if(OSState == States.Midnight3)
        {
            // Confirmation screens such as this one return to the menu on any input.
            OSState = States.Menu;
            loadState();
        }
        else if (OSState == States.MidnightDone)
        {
            OSState = States.Menu;
            loadState();
        }
        else if (OSState == States.Tap1)
        {
            if (inputText == "Y" || inputText == "YES")
            {
                OSState = States.Tap2;
                loadState();
            }
            else if (inputText == "N" || inputText == "NO")
            {
                OSState = States.Menu;
                loadState();
            }
        }
        else if (OSState == States.Tap2)
        {
            OSState = States.Menu;
            loadState();
        }
        else if (OSState == States.Tap3)
        {
            OSState = States.Menu;
            loadState();
        }
        // The field is cleared after every commit, whether or not the input matched a command.
        input.text = string.Empty;
    }

    /// <summary>
    /// The note is uppercased and each badwords entry is looked for as a substring; a single hit
    /// refuses the save. If badwords held "ABC", the note "xabcx" becomes "XABCX" and is refused.
    /// With an empty list, the save is always allowed.
    /// </summary>
    bool censorCheck(string noteWords)
    {
        bool canSave = true;
        for (int i = 0; i < GC.badwords.Length; i++)
        {
            if (noteWords.ToUpper().Contains(GC.badwords[i]))
            { 
                canSave = false;
            }
        }
        return canSave;
    }

    /// <summary>
    /// The outcome is read from the exact text DBM writes into output. After a 2 second pause,
    /// "Incorrect Password." returns to the menu, "Correct." runs Midnight3, and any other text
    /// leaves the state at Midnight2.
    /// </summary>
    IEnumerator PasswordCheck(string inputPW)
    {
       yield return DBM.CheckPassword(inputPW, output);
       yield return new WaitForSeconds(2);
        if (output.text == "Incorrect Password.")
        { 
            OSState = States.Menu;
            loadState();
        }
       if (output.text == "Correct.")
        {
            // UpdateMidnight is waited for before Midnight3 loads, so whatever it changes on this
            // component is in place before the screen is drawn.
            yield return DBM.UpdateMidnight(this);
            OSState = States.Midnight3;
            loadState();
        }
    }

    IEnumerator getTelemetryNumbers()
    {
        output.text = "Loading...";
        // "#" placeholders remain in any slot that DBM.Telemetry doesn't fill. The display order
        // uses index 3 for anomalies and index 2 for taps closed.
        string[] words = new string[5] { "#", "#", "#", "#", "#" };
        yield return DBM.Telemetry(words);
        StartCoroutine(AnimateText("Activity across dimensions:" +
            "\n" +
            "\nMESSAGES SENT: " + words[0] +
            "\nMESSAGES DESTROYED: " + words[1] +
            "\nANOMALIES: " + words[3] +
            "\nTAPS CLOSED: " + words[2] +
            "\nMIDNIGHT.EXE: " + words[4]));
    }

    /// <summary>
    /// Waits 2 seconds, then returns to the menu screen.
    /// </summary>
    IEnumerator MenuDelay()
    {
        yield return new WaitForSeconds(2);
        OSState = States.Menu;
        loadState();
    }

    IEnumerator AnimateText(string text)
    {
        animating = true;
        // The loop runs from 0 to Length inclusive, so the last step shows the full text. At 0.025
        // s per character, a 40 character screen takes about 1 second.
        for (int i = 0; i < (text.Length + 1); i++)
        {
            output.text = text.Substring(0, i);
            yield return new WaitForSeconds(0.025f);
        }
        animating = false;
    }

    /// <summary>
    /// With forever set, the static done flag is raised and no message is shown. In both cases the
    /// terminal waits 3 seconds, resets to Intro and deactivates, and deactivation stops its
    /// running coroutines.
    /// </summary>
    IEnumerator ShutDown(bool forever = false)
    {
        if (forever)
        {
            done = true;
        }
        else
        {
            output.text = "Shutting Down...";
        }
        yield return new WaitForSeconds(3);
        OSState = States.Intro;
        gameObject.SetActive(false);
    }
}
