/*
 * Plays the Game scene against a server that starts with no messages, to check screens, spells,
 * the password and the waystation's disks and door. RideUntil advances time in quarter-second
 * steps and keeps the last screen text seen while it was shown, which the screen asserts compare
 * against. BottleWith posts one message through write.php and spawns a bottle beside the man so
 * that reaching it opens that message. Effects are read from static flags such as
 * PlayerController.embued and DayNight.day, from level children counted by name, and from the
 * tab-separated telemetry counters of updateKeys.php.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screens, spells, the password, and the waystation's disks, door and keys.</summary>
public class MagicAndKeysTests : Play
{
    static PlayerController Man { get { return GC.Man.GetComponent<PlayerController>(); } }

    /// <summary>
    /// The first ScreenController under the level layer, or null when the current level has none;
    /// tests poll it through SailTo.
    /// </summary>
    static ScreenController Screen { get { return GC.LevelLayer.GetComponentInChildren<ScreenController>(); } }

    /// <summary>
    /// Overwritten only while screenText is active, so after the man leaves a screen it still holds
    /// the last text that screen showed.
    /// </summary>
    string shown;

    /// <summary>Rides on until it holds, noting what the screen text shows on the way.</summary>
    void RideUntil(Func<bool> done)
    {
        // At most 200 steps of 0.25 s, 50 s of game time, before the assert below fails.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Run("wait 0.25");
            if (GC.screenText.gameObject.activeSelf) shown = GC.screenText.text;
        }
        Assert.True(done());
    }

    /// <summary>A bottle as GameCont.SpawnBottle makes it, carrying the one message on the server, by the man.</summary>
    static void BottleWith(string message)
    {
        WWWForm form = new WWWForm();
        form.AddField("message", message);
        form.AddField("name", "Ann");
        // read.php picks a stored message at random, so the bottle carries this text only while no
        // other message is on the server.
        Assert.Equal("0", new WWW("http://game-server.example/boats/write.php", form).text);
        GameObject bottle = UnityEngine.Object.Instantiate(Resources.Load("Items/Bottle") as GameObject);
        bottle.transform.SetParent(GC.LevelLayer);
        bottle.transform.position = GC.Man.transform.position + new Vector3(0.4f, 0.2f, 0);
        Bottle b = bottle.GetComponent<Bottle>();
        GC.StartCoroutine(b.GenData());
        // Gives GenData time to run before the man reaches for the bottle.
        Run("wait 0.2");
        // S is pressed up to five times, stopping as soon as the bottle is destroyed or disabled.
        for (int i = 0; i < 5 && b && b.enabled; i++) Run("press S");
        Run("wait 0.5");
    }

    /// <summary>
    /// Only direct children of the level layer whose name matches exactly are counted.
    /// </summary>
    static int Count(string name) { return GC.LevelLayer.Cast<Transform>().Count(t => t.name == name); }

    [Fact]
    public void ASpellScreenEmbuesTheManForThirtySecondsWhileHisSpellTurnsRedAndIsSent()
    {
        StartGame();
        // Waits for a screen with spell text; the password screen is found by its null ScreenText
        // in the next test.
        SailTo(() => Screen && Screen.ScreenText != null);
        ScreenController screen = Screen;
        float t0 = Time.time;
        // The embued flag must still be set 29 s after the screen was reached and cleared by 30.5
        // s, which pins its length near thirty seconds.
        RideUntil(() => Time.time > t0 + 29);
        Assert.True(PlayerController.embued);
        RideUntil(() => Time.time > t0 + 30.5f);
        Assert.False(PlayerController.embued);
        RideUntil(() => GC.Man.transform.position.x > screen.transform.position.x + 1.5f);
        // shown kept the screen's text after it hid: ScreenText, a newline, then desc.
        Assert.Equal(screen.ScreenText + "\n" + screen.desc, shown);
        Assert.False(GC.screenText.gameObject.activeSelf);

        // A second spell screen is needed because the first embuing has already run out.
        SailTo(() => PlayerController.embued);
        Run("press Tab", "type Go LETUM go");
        // A learned spell word in the typed text turns the input red.
        Assert.Equal(Color.red, GC.inputText.color);
        Run("press Tab", "type Ann", "click Send", "wait 2");
        Assert.Null(GameObject.Find("WritePanel"));
        Assert.False(PlayerController.embued);
        // Telemetry begins with the sent count, so 1 here means the spelled message reached the
        // server.
        Assert.StartsWith("1\t", Server("telemetry"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ThePasswordScreenShowsTheServersPassword()
    {
        StartGame();
        // A screen without ScreenText shows whatever GameCont's screen text already holds, so the
        // wait is for that text to begin with Password.
        SailTo(() => Screen && Screen.ScreenText == null && GC.screenText.text.StartsWith("Password"));
        Transform screen = Screen.transform;
        RideUntil(() => GC.Man.transform.position.x > screen.position.x);
        Assert.Equal("Password: " + Server("PWCheck"), shown);
    }

    [Fact]
    public void EachSpellInABottleGoesOffWhenReachedIsDestroyedAndCountsAnAnomaly()
    {
        StartGame();
        BottleWith("UMBRA on you");
        Assert.False(DayNight.day);
        Assert.NotNull(GameObject.Find("Anomaly"));

        float x = GC.Boat.transform.position.x;
        BottleWith("NAVIS");
        Assert.True(GC.Boat.transform.position.x > x + 1);

        BottleWith("DESES");
        // DESES brings between 5 and 14 drones; after 15 s every one is gone and at least one disk
        // is left behind.
        Assert.InRange(Count("Drone(Clone)"), 5, 14);
        Assert.True(Find<AudioSource>("Drones").isPlaying);
        Run("wait 15");
        Assert.Equal(0, Count("Drone(Clone)"));
        Assert.True(Count("Floppy(Clone)") > 0);

        GameCont before = GC;
        BottleWith("LETUM now");
        // LETUM destroyed this GameCont; after the wait and key press, GC finds the one of the
        // restarted game.
        Assert.False(before);
        Assert.False(Man.isActive);
        Run("wait 3", "press Space");
        BottleWith("a DONUM");
        // Exactly one level child is a clone of an item prefab, the gift of DONUM.
        Assert.Single(GC.LevelLayer.Cast<Transform>(), t => GC.Items.Any(i => i.name + "(Clone)" == t.name));
        // Every spell bottle's message was removed, so read.php gives its empty answer 0<<<0.
        Assert.Equal("0<<<0", Server("", "read.php"));
        // Field 3 of telemetry is the anomaly counter: one for each of the five spells.
        Assert.Equal("5", Server("telemetry").Split('\t')[3]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DisksGoInAtTheWaystationAndAtAHundredItsDoorOpensOnTheControlRoom()
    {
        StartGame();
        // the server down: no count comes back, yet the disks drop and the man gets his input back
        System.Net.IWebProxy proxy = System.Net.Http.HttpClient.DefaultProxy;
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9");
        SailTo(() => GameCont.currentLevel == "Level 6(Clone)");
        PlayerController.disks = 5;
        // Past x 2.6 the man is at the waystation; the 2 s wait lets the disks go in.
        RideUntil(() => GC.Man.transform.position.x > 2.6f);
        Run("wait 2");
        // The five disks are gone although no count reached the server, which is why the door
        // later reads 60, not 65.
        Assert.Equal(0, PlayerController.disks);
        Assert.True(PlayerController.canInput);
        System.Net.Http.HttpClient.DefaultProxy = proxy;

        bool spawned = false;   // a disk from a level's spawner on the way
        foreach (int disks in new[] { 60, 40 })
        {
            // spawned is updated with |= before the level check, so it stays set once any floppy
            // has been seen; this SailTo returns only with that set and the boat off the
            // waystation level, so each pass sails away and back.
            SailTo(() => (spawned |= Count("Floppy(Clone)") > 0) && GameCont.currentLevel != "Level 6(Clone)");
            SailTo(() => GameCont.currentLevel == "Level 6(Clone)");
            PlayerController.disks = disks;
            RideUntil(() => GC.Man.transform.position.x > 2.6f);
            Run("wait 2");
            Assert.Equal(0, PlayerController.disks);
            Assert.True(PlayerController.canInput);
            // 60 disks bring the door to 60, and 40 more make 100, which opens it.
            bool open = disks == 40;
            Assert.Equal(open ? "100" : "60", Find<Text>("DoorText").text);
            Assert.Equal(open, GameObject.Find("Glow") != null);
            Run("press W", "wait 0.1");
            Assert.Equal(open, Count("controlroom(Clone)") == 1);
            if (open) break;
            // After 5 s KeyText must show the same count of 60.
            Run("wait 5");
            Assert.Equal("60", Find<Text>("KeyText").text);
        }
        // After the door has opened, the server's key count reads 0.
        Assert.Equal("0", Server("read"));
        Assert.True(spawned);
        Assert.False(GC.Boat.activeSelf);
    }
}
