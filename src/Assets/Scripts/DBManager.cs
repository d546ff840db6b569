using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DBManager : MonoBehaviour
{

    /// <summary> The text from the UI input field for writing to the database. </summary>
    public Text UITextInput;

    /// <summary> The text from the UI input field for writing to the database. </summary>
    public Text UINameInput;

    /// <summary> The output text field for the door. </summary>
    public Text DoorOutput;

    /// <summary> The delay in between each disk dropping from the player's inventory. </summary>
    float diskDropDelay;

    /// <summary> The minimum token we need to prove that we deserve to access the DB. (read: being stored locally in plaintext is bad but, meh, "security through obscurity")</summary>
    string miniToken = "YOUR_API_TOKEN";


    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// Gets the message data from the database.
    /// </summary>
    /// <param name="bottle"></param>
    /// <returns></returns>
    public IEnumerator GetMessageData(Bottle bottle)
    {
        // This is a plain GET with no token. Callers must run it with StartCoroutine and read the
        // bottle only after it finishes.
        WWW messagePHP = new WWW("http://game-server.example/boats/read.php");

        yield return messagePHP;

        // The response must hold at least four '<'-separated fields in the order id, message,
        // name, views, as in "12<hello<anon<3". With fewer fields the indexing throws, and a
        // non-numeric id makes int.Parse throw.
        string[] messageData = messagePHP.text.Split('<');

        bottle.id = int.Parse(messageData[0]);
        bottle.message = messageData[1];
        bottle.signedname = messageData[2];
        bottle.views = messageData[3];
        yield return null;

    }

    /// <summary>
    /// Sets to update views for a given ID.
    /// </summary>
    /// <param name="id"></param>
    public void SetUpdateViews(int id)
    {
        // UpdateViews is private, so outside callers start it through this method. The result is
        // only logged.
        StartCoroutine(UpdateViews(id));
    }

    /// <summary>
    /// Updates the "views" column in the database for the given ID.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IEnumerator UpdateViews(int id)
    {
        WWWForm form = new WWWForm();
        form.AddField("idnum", id);

        WWW www = new WWW("http://game-server.example/boats/updateViews.php", form);
        yield return www;

        Debug.Log(id + " updated views");
        yield return null;
    }

    /// <summary>
    /// Writes the field for the message stuffs to the database.
    /// </summary>
    /// <returns></returns>
    public IEnumerator WriteMessageToDB()
    {
        // Tabs are removed from the message only. The name is sent unchanged.
        string cleanMessage = UITextInput.text.Replace("\t", string.Empty);
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        form.AddField("message", cleanMessage);
        form.AddField("name", UINameInput.text);

        WWW www = new WWW("http://game-server.example/boats/write.php", form);
        yield return www;

        // The sent counter is updated whatever the write returned, including failures other than
        // "0".
        StartCoroutine(UpdateSent());

        if (www.text == "0")
        {
            Debug.Log("All good");
        }
        else
        {
            Debug.Log("Nah: " + www.text);
        }
    }

    /// <summary>
    /// Destroys the entry in the database for the given ID.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IEnumerator DestoryFromDB(int id)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        form.AddField("idnum", id);

        WWW www = new WWW("http://game-server.example/boats/destroy.php", form);

        yield return www;

        // The destroyed counter is updated whatever destroy.php replied.
        StartCoroutine(UpdateDestroyed());

        Debug.Log(id + " - " + www.text);
    }

    /// <summary>
    /// Reads the key field from the database.
    /// </summary>
    /// <param name="textbox"></param>
    /// <returns></returns>
    public IEnumerator ReadKeys(Text textbox)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        form.AddField("action", "read");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);

        yield return www;

        // With a null textbox the request is still made, but its result is discarded.
        if (textbox != null)
        {
            textbox.text = www.text;
        }
    }

    /// <summary>
    /// Sets the key field in the database to be equal to the integer in PlayerController.disks.
    /// Also drops the player's disks one at a time.
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateKeys()
    {
        // Create the database form, register token, a value, and our action to the database using the key DB.
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        form.AddField("keysCollected", PlayerController.disks);
        form.AddField("action", "write");

        // Address the webpage for access through the key DB
        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        // Set the openDoor text to report how many keys we've collected and/or opened the door
        if (DoorOutput != null)
        {
            // The raw server text is shown as is, even when it is not a number.
            DoorOutput.text = www.text;
        }
        
        // Parse the value the db returned for comparison against the total required for the final reward.
        int.TryParse(www.text, out int keyNum);
        
        // If you've reached the target amount, open the waystation!
        if (keyNum >= 100)
        {
            // The key reset is started before the waystation opens and does not wait for its
            // reply.
            StartCoroutine(ResetKeys());
            // This needs a scene object named exactly "waystation" that has a
            // WaystationController, or the call chain throws.
            GameObject.Find("waystation").GetComponent<WaystationController>().Open();
        }

        // disk drop delay gets the total length of the animation
        // divides by total # of disks to find the "pacing" of each disk dropping out.
        diskDropDelay = 1.4f / PlayerController.disks;
        // Start dropping the disks, one at a time, at diskDropDelay pace.
        StartCoroutine(diskDrop());
        
        // trigger the "pickup disk" indication.
        DiskCounter.PickUpText();
    }

    /// <summary>
    /// Wait for animation to finish and start dropping disks.
    /// </summary>
    /// <returns></returns>
    IEnumerator diskDrop()
    {
        // With N disks this wait runs N+1 times before input returns, because the last pass finds
        // zero and re-enables input. For example, 7 disks at 0.2 s each gives 1.6 s in total.
        yield return new WaitForSeconds(diskDropDelay);

        if (PlayerController.disks > 0)
        {
            PlayerController.disks--;
            StartCoroutine(diskDrop());
        }
        else
        {
            // Input is re-enabled only after every disk has dropped.
            PlayerController.canInput = true;
        }
    }

    /// <summary>
    /// Checks the dB password against the input text.
    /// Pass it toUpper() for cases of all lower case.
    /// </summary>
    /// <param name="inputPW"></param>
    /// <param name="outputText"></param>
    /// <returns></returns>
    public IEnumerator CheckPassword(string inputPW, Text outputText)
    {
        outputText.text = "Checking...";
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "PWCheck");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        // Only the server value is uppercased, so inputPW must already be uppercase to match. The
        // comparison is exact and ordinal.
        if (inputPW == www.text.ToUpper())
        {
            outputText.text = "Correct.";
        }
        else
        {
            outputText.text = "Incorrect Password.";
        }
    }

    /// <summary>
    /// Reads the password.
    /// </summary>
    /// <param name="textBox"></param>
    /// <returns></returns>
    public IEnumerator ReadPassword(Text textBox)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "PWCheck");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        textBox.text = "Password: " + www.text;
        textBox.color = Color.red;
    }

    /// <summary>
    /// Changes the password to a newly generated one.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ChangePassword()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        form.AddField("NewPass", GenPassword());

        form.AddField("action", "PWUpdate");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        if (www.text == "PW Reset")
        {
            print("PW CHANGED");
        }
        else
        {
            print("error");
        }
    }

    /// <summary>
    /// Generates a random password from a random number of letters followed by a random number of digits.
    /// </summary>
    /// <returns>The generated password.</returns>
    string GenPassword()
    {
        string builtPW = string.Empty;

        // Range(int, int) excludes its upper bound, so this gives 3 to 6 letters and the next line
        // gives 3 to 4 digits. The password is 6 to 10 characters long, letters always first.
        int upperNum = UnityEngine.Random.Range(3, 7);
        int intNum = UnityEngine.Random.Range(3, 5);

        string upperBank = "abcdefghijklmnopqrstuvqxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        //Builds the password out of letters and numbers
        for (int i = 0; i < upperNum; i++)
        {

            //Chooses a letter at random, stores it
            builtPW += upperBank[UnityEngine.Random.Range(0, upperBank.Length - 1)];
        }

        for (int i = 0; i < intNum; i++)
        {
            //Chooses a number at random, stores it.
            builtPW += UnityEngine.Random.Range(0, 9).ToString();
        }

        return builtPW;
    }


    /// <summary>
    /// Updates the sent for deletion status. 
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateSent()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "sentUpdate");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
    }

    /// <summary>
    /// Updates the midnight counter and ends the world once it reaches 100.
    /// </summary>
    /// <param name="os"></param>
    /// <returns></returns>
    public IEnumerator UpdateMidnight(OperatingSystem os)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "updateMidnight");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
        // The raw reply is stored before parsing. A non-numeric reply leaves midnightNum at 0, so
        // the world does not end.
        os.midnightNum = www.text;

        int.TryParse(www.text, out int midnightNum);

        //End the world
        if (midnightNum >= 100)
        {
            // This call does not wait. ChangePassword below still runs right away.
            StartCoroutine(EndTheWorld());
        }

        //Generates a new midnight password each time someone does the OVA thing
        StartCoroutine(ChangePassword());
    }

    /// <summary>
    /// Loads the final scene after five seconds have past.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GoToFinalScene()
    {
        yield return new WaitForSeconds(5);
        // "ApocScene" must be in the build's scene list for LoadScene to find it.
        SceneManager.LoadScene("ApocScene");
    }

    /// <summary>
    /// Condemns the world to fire.
    /// </summary>
    /// <returns></returns>
    public IEnumerator EndTheWorld()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "MIDNIGHT");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
        print(www.text);

        // The final scene loads five seconds after the MIDNIGHT reply, whatever that reply was.
        StartCoroutine(GoToFinalScene());
    }

    /// <summary>
    /// Updates the destroyed status.
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateDestroyed()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "destroyUpdate");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
    }

    /// <summary>
    /// Updates the anomalie time for every anomlie touch.
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateAnomalie()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "updateAnom");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

    }

    /// <summary>
    /// Reads the telemetry fields into the given array.
    /// </summary>
    /// <param name="telScreen"></param>
    /// <returns></returns>
    public IEnumerator Telemetry(string[] telScreen)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "telemetry");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);

        yield return www;

        // telScreen must have at least as many slots as there are tab-separated fields, or the
        // copy throws. Slots past the last field keep their old values.
        string[] messageData = www.text.Split('\t');

        for (int i = 0; i < messageData.Length; i++)
        {
            telScreen[i] = messageData[i];
        }

        yield return null;
    }

    /// <summary>
    /// Reads the note.
    /// </summary>
    /// <param name="telScreen"></param>
    /// <returns></returns>
    public IEnumerator ReadNote(Text telScreen)
    {
        telScreen.text = "Loading...";
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "readNote");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;

        telScreen.text = www.text;
        yield return null;
    }

    /// <summary>
    /// Saves the note.
    /// </summary>
    /// <param name="noteText"></param>
    /// <returns></returns>
    public IEnumerator SaveNote(string noteText)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);
        // The note text travels in the "NewPass" field, and the "updateNote" action tells the
        // server what it is.
        form.AddField("NewPass", noteText);

        form.AddField("action", "updateNote");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
    }

    /// <summary>
    /// Updates the taps off.
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateTapsOff()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "updateTapsOff");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
    }

    /// <summary>
    /// Resets the keys.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ResetKeys() {

        WWWForm form = new WWWForm();
        form.AddField("token", miniToken);

        form.AddField("action", "reset");

        WWW www = new WWW("http://game-server.example/boats/updateKeys.php", form);
        yield return www;
        print(www.text);

    }



}
