using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The control room: ERWIN OS at the PC, the Switch, the end of the game and the end of the world.</summary>
public class ControlRoomTests : Play
{
    /// <summary>
    /// The whole OSOutput text is read again on every use.
    /// </summary>
    static string Out { get { return Find<Text>("OSOutput").text; } }

    /// <summary>Starts the game and goes down to the control room as WaystationController does.</summary>
    static void ToRoom()
    {
        StartGame();
        Run("wait 1");
        GC.GoToControlRoom();
        Run("wait 2");
    }

    /// <summary>The man walks to the PC and uses it; the OS types its intro.</summary>
    static void ToOS()
    {
        ToRoom();
        // The wait lets the intro finish typing before the first command.
        Run("hold A 1.6", "press W", "wait 9");
    }

    /// <summary>Types a line into ERWIN OS, Return, and what it shows once it has typed its answer.</summary>
    static string Os(string line, float wait = 5)
    {
        // The default 5 seconds suits short answers; callers pass longer waits for longer output.
        Run("type " + line, "press Return", "wait " + wait);
        return Out;
    }

    [Fact]
    public void ErwinOsAnswersInitHelpBackTelemetryNotesAboutAndExit()
    {
        // This is sent before the OS starts, so the telemetry screen shows one anomaly.
        Server("updateAnom");
        ToOS();
        Assert.Contains("Please type 'INIT' to begin.", Out);
        Assert.StartsWith("1: Telemetry", Os("INIT"));
        Assert.Contains("'EXIT' - Shut down machine", Os("HELP"));
        Assert.StartsWith("1: Telemetry", Os("BACK"));
        Assert.Contains("ANOMALIES: 1\nTAPS CLOSED: 0", Os("1"));

        Os("BACK");
        Os("2");
        Os("fair winds");
        Os("damn winds");
        // The note kept is the first entry, upper-cased; the second entry does not replace it.
        Assert.Equal("FAIR WINDS", Server("readNote"));
        Os("BACK");
        Assert.Equal("FAIR WINDS", Os("2"));

        Os("BACK");
        Assert.Contains("Version 8.15", Os("5", 10));
        Assert.Equal("Shutting Down...", Os("EXIT", 1));
        Run("wait 3");
        Assert.False(GC.OS.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheSwitchIsEnabledAfterYAndMidnightExeWantsThePasswordAndRunsOnce()
    {
        ToOS();
        Os("INIT");
        Rigidbody2D sw = Find<Rigidbody2D>("Switch");
        Assert.Contains("Do you wish to continue?", Os("3", 8));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, sw.constraints);
        Assert.StartsWith("Switch now enabled.", Os("Y"));
        Assert.Equal(RigidbodyConstraints2D.None, sw.constraints);

        Os("BACK");
        Os("4");
        Assert.Equal("CONFIRM PASSWORD:", Os("Y"));
        // A wrong password drops back to the menu.
        Assert.StartsWith("1: Telemetry", Os("WRONG1", 6));
        string password = Server("PWCheck");
        Os("4");
        Os("Y");
        // The password is typed upper-cased, and it is changed on the server once accepted.
        Assert.StartsWith("EXE 1 of 100 running...", Os(password.ToUpper(), 6));
        Assert.NotEqual(password, Server("PWCheck"));
        Os("");
        Assert.StartsWith("Midnight.EXE already running", Os("4"));
        // Telemetry fields are sent, destroyed, taps, anomalies and midnight, so only the midnight
        // count is 1.
        Assert.Equal("0\t0\t0\t0\t1", Server("telemetry"));
    }

    [Fact]
    public void TheSwitchEnabledAndWalkedIntoClosesATapDrainsTheWaterAndEndsInTheDryWorld()
    {
        ToRoom();
        Transform sw = GameObject.Find("Switch").transform, water = GameObject.Find("WavySprite").transform;
        Transform man = GC.Man.transform;
        Run("hold D 5");   // a wall holds him in the room
        Assert.InRange(man.position.x, 9.5f, 10);
        Run("hold A 8");   // frozen, the switch stops him and does not turn
        Assert.Equal(Quaternion.identity, sw.rotation);
        // This is where the frozen switch stops him.
        Assert.InRange(man.position.x, -7.7f, -7.5f);
        Run("hold D 1.4", "press W", "wait 9");
        Os("INIT");
        Os("3", 8);
        Os("Y");
        Run("type EXIT", "press Return", "wait 4");
        Run("hold A 2.1");
        Assert.InRange(sw.rotation.eulerAngles.z, 90, 125);   // turned over, not yet to the mark
        Assert.Equal("0\t0\t0\t0\t0", Server("telemetry"));
        Run("hold A 0.4");
        // The taps count goes up only once the switch passes its mark.
        Assert.Equal("0\t0\t1\t0\t0", Server("telemetry"));
        Assert.True(OperatingSystem.done);
        Assert.False(Find<AudioSource>("Rushing Water").isPlaying);
        Run("wait 20");
        Assert.True(water.position.y < -5);

        // These waits add up from the tap closing: End comes first, then GameDry.
        Run("wait 39.5");
        Assert.Equal("End", Engine.sceneName);
        Assert.NotNull(GameObject.Find("Credit 0"));
        Run("wait 12");
        Assert.Equal("GameDry", Engine.sceneName);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheHundredthMidnightRunEndsTheWorld()
    {
        // With 99 runs already counted on the server, this run is the hundredth.
        for (int i = 0; i < 99; i++) Server("updateMidnight");
        ToOS();
        Os("INIT");
        Os("4");
        Os("Y");
        Assert.StartsWith("EXE 100 of 100", Os(Server("PWCheck").ToUpper(), 3));
        Assert.Equal("1", Server("checkMidnight"));
        Run("wait 5");
        Assert.Equal("ApocScene", Engine.sceneName);
    }
}
