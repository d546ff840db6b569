/*
 * Plays the Credits and Game scenes against a server seeded with one message, Hello sailor from
 * Ann, which is stored as id 1 with no views. The tests drive input through Run, move the boat or
 * man by setting positions, and check scene names, GameCont.currentLevel, UI texts through Shown,
 * and the server's answers from read.php and telemetry. The message tests share ReachBottle, which
 * waits for GameCont to drop a bottle and puts the man beside it. WritingTests start from an empty
 * server, so the written message becomes id 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The credits, the start, sailing from level to level, the man's reach, and the messages in bottles.</summary>
public class SeaTests : Play
{
    /// <summary>
    /// The server splits each line at its last '&lt;', so this is the text Hello sailor with the
    /// name Ann.
    /// </summary>
    public SeaTests() : base("Hello sailor<Ann") { }

    /// <summary>
    /// GameObject.Find finds only active objects, so a hidden or missing text reads as null.
    /// </summary>
    static string Shown(string name) { GameObject go = GameObject.Find(name); return go ? go.GetComponent<Text>().text : null; }

    /// <summary>Waits for GameCont to send a bottle, then the man swims to it and reaches.</summary>
    static Bottle ReachBottle()
    {
        StartGame();
        Run("wait 40");
        // After the first 40 s, up to 120 more one-second waits until a bottle is a child of the
        // level layer.
        for (int i = 0; i < 120 && !Layer().Contains("Bottle(Clone)"); i++) Run("wait 1");
        Bottle bottle = GC.LevelLayer.Find("Bottle(Clone)").GetComponent<Bottle>();
        // Placed 0.3 up and 0.3 right of the bottle, close enough for one S to reach it.
        GC.Man.transform.position = bottle.transform.position + new Vector3(0.3f, 0.3f, 0);
        Run("press S");
        return bottle;
    }

    [Fact]
    public void CreditsPassTheVersionCheckThenLoadGame()
    {
        Engine.Load("Credits");
        Run("wait 3");
        Assert.Equal("Credits", Engine.sceneName);
        Run("wait 20");
        // Credits is still shown at 3 s, and Game has loaded by 23 s.
        Assert.Equal("Game", Engine.sceneName);

        // Once the server reports midnight, Credits goes to ApocScene within a second instead of
        // to Game.
        Server("MIDNIGHT");
        Engine.Load("Credits");
        Run("wait 1");
        Assert.Equal("ApocScene", Engine.sceneName);

        // With the proxy pointed at port 9 the server cannot be reached, so Credits stays put and
        // shows OutOfDate.
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9");
        Engine.Load("Credits");
        Run("wait 30");
        Assert.Equal("Credits", Engine.sceneName);
        Assert.NotNull(Shown("OutOfDate"));
    }

    [Fact]
    public void TheManStartsAfterTheFadeAndAKeyWalksJumpsAndRidesTheBoatToTheNextLevel()
    {
        Engine.Load("Game");
        PlayerController man = GC.Man.GetComponent<PlayerController>();
        // Space at 1 s comes during the opening fade and is ignored; Space after 3 s activates the
        // man.
        Run("wait 1", "press Space", "wait 1");
        Assert.False(man.isActive);
        Run("wait 2", "press Space");
        Assert.True(man.isActive);
        Assert.Equal("Level 11(Clone)", GameCont.currentLevel);

        // His offset from the boat must grow by more than 0.5 while D is held, and he must still
        // be on the boat.
        float offset = man.transform.position.x - GC.Boat.transform.position.x;
        Run("hold D 0.3", "wait 1");
        Assert.True(man.transform.position.x - GC.Boat.transform.position.x > offset + 0.5f);
        Assert.True(man.onBoat);
        float y = man.transform.position.y;
        // 0.2 s after Space he is more than 0.3 higher, and 2 s later he is back on the boat.
        Run("press Space", "wait 0.2");
        Assert.True(man.transform.position.y > y + 0.3f);
        Run("wait 2");
        Assert.True(man.onBoat);

        // Left alone for 40 s the boat reaches another level, where it is placed left of centre,
        // at negative x.
        Run("wait 40");
        Assert.NotEqual("Level 11(Clone)", GameCont.currentLevel);
        Assert.True(GC.Boat.transform.position.x < 0);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LevelsFollowTheRules()
    {
        StartGame();
        List<string> seen = new List<string>();
        for (int i = 0; i < 120; i++)
        {
            // The boat is put at the right edge before every step, which makes GameCont move to a
            // new level.
            GC.Boat.transform.position = new Vector2(9.9f, -0.933f);
            Run("wait 0.1");
            seen.Add(GameCont.currentLevel);
            // The marker records that some Level 0 carried a grass spawner.
            if (GameCont.currentLevel == "Level 0(Clone)" && Layer().Contains("GrassSpawner(Clone)")) seen.Add("details");
        }
        // end is the first step on Level 21; the entries before it, markers included, must number
        // at least 74.
        int end = seen.IndexOf("Level 21(Clone)");
        Assert.True(end >= 74);
        Assert.Contains("details", seen);
        Assert.True(seen.Count(l => l == "Level 6(Clone)") >= 2);
        // Apart from Level 0, Level 6 and the markers, no entry before Level 21 may repeat, and
        // since each step is recorded, a level that lasted two steps would fail Distinct; the
        // starting Level 11 must never return.
        List<string> others = seen.Take(end).Where(l => l != "Level 0(Clone)" && l != "Level 6(Clone)" && l != "details").ToList();
        Assert.Equal(others.Count, others.Distinct().Count());
        Assert.DoesNotContain("Level 11(Clone)", others);
    }

    [Fact]
    public void ReachTakesDisksAndFitsItems()
    {
        StartGame();
        Vector3 at = GC.Man.transform.position;
        GameObject disk = Object.Instantiate(Resources.Load("Items/Floppy") as GameObject);
        disk.transform.position = at;
        Run("press S", "wait 0.1");
        // The floppy raises the static disk count and the DiskCounter text together.
        Assert.Equal(1, PlayerController.disks);
        Assert.Equal("1", Shown("DiskCounter"));

        GameObject radio = Object.Instantiate(GC.Items[4]);
        radio.transform.position = at;
        Run("press S", "wait 0.1");
        Assert.Contains(4, GC.Boat.GetComponent<BoatController>().Upgrades);
        // The radio is destroyed once fitted, which Unity's null comparison shows here.
        Assert.False(radio);
    }

    [Fact]
    public void AnOpenedBottleShowsItsMessageCountsAViewAndIsThrownBackOnClose()
    {
        ReachBottle();
        Assert.Equal("Hello sailor", Shown("MessageOutput"));
        Assert.Equal("- Ann", Shown("NameOutput"));
        // The panel shows the views as read, 0, while the server counts this opening, so read.php
        // then answers id<text<name<views with 1 views.
        Assert.Equal("0", Shown("ViewsOutput"));
        Run("wait 0.1");
        Assert.Equal("1<Hello sailor<Ann<1", Server("", "read.php"));
        Run("click Close");
        Assert.Null(GameObject.Find("MessagePanel"));
        // Closing throws the bottle back as a ThrowingBottle in the level.
        Assert.Contains("ThrowingBottle(Clone)", Layer());
    }

    [Fact]
    public void DestroyRemovesTheMessageFromTheServerAndCountsIt()
    {
        ReachBottle();
        Run("click Destroy", "wait 0.1");
        Assert.Null(GameObject.Find("MessagePanel"));
        Assert.DoesNotContain("ThrowingBottle(Clone)", Layer());
        Assert.Equal("0<<<0", Server("", "read.php"));
        // The message is gone from read.php, and the second telemetry field, the destroy counter,
        // is 1.
        Assert.Equal("0\t1\t0\t0\t0", Server("telemetry"));
    }
}

/// <summary>Writing messages, on a server that holds none before.</summary>
public class WritingTests : Play
{
    [Fact]
    public void AWrittenMessageIsStoredCountedAndThrown()
    {
        StartGame();
        Run("press Tab", "type Fair winds to you", "press Tab", "type Bo", "click Send", "wait 2");
        Assert.Null(GameObject.Find("WritePanel"));
        // Sending restarts the clock, so TimeLeft is still above 38 two seconds later.
        Assert.True(GameCont.TimeLeft > 38);
        Assert.Contains("ThrowingBottle(Clone)", Layer());
        Assert.Equal("1\t0\t0\t0\t0", Server("telemetry"));
        // The first message on an empty server gets id 1 and no views.
        Assert.Equal("1<Fair winds to you<Bo<0", Server("", "read.php"));
    }

    [Fact]
    public void WritingWaitsForTheClockAndRefusesShortTextBadWordsAndUnlearnedSpells()
    {
        StartGame();
        GameCont.TimeLeft = 20;
        Run("press Tab");
        Assert.Null(GameObject.Find("WritePanel"));
        // With 20 s left Tab opens no panel, and the clock's Animator receives the fade trigger
        // instead.
        Assert.Contains("fade", GC.clock.GetComponent<Animator>().triggers);

        GameCont.TimeLeft = 0;
        // A bad word and an unlearned spell are refused: the panel closes, and telemetry below
        // still shows nothing sent.
        foreach (string text in new[] { "what the damn sea", "I say LETUM" })
        {
            // TimeLeft is reset before each try so the clock cannot block Tab.
            GameCont.TimeLeft = 0;
            Run("press Tab", "type " + text, "click Send", "wait 2");
            Assert.Null(GameObject.Find("WritePanel"));
        }
        GameCont.TimeLeft = 0;
        Run("press Tab");
        // The empty field's placeholder is one of GameCont's text prompts.
        Assert.Contains(GC.inputTextField.placeholder.GetComponent<Text>().text, GC.textPrompts);
        Run("type Hi", "click Send", "wait 2");
        // Two letters are too short, so the panel stays open.
        Assert.NotNull(GameObject.Find("WritePanel"));
        Assert.Equal("0\t0\t0\t0\t0", Server("telemetry"));
    }
}
