using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game as the start does: a fresh server stand-in (reached through the proxy
/// setting), the scenes of host/, and the start's own commands.</summary>
public abstract class Play : IDisposable
{
    readonly WebApplication server;

    protected Play(params string[] messages)
    {
        // One message a line, split by the server at the last '<' into text and name.
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllLines(file, messages);
        // Port 0 takes a free port; the port actually bound can only be read from Urls after
        // Start.
        server = ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0", "--messages", file, "--Logging:LogLevel:Default=Warning" });
        server.Start();
        // Every HttpClient request, whatever its host, now goes to this test's server.
        HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
        // These statics outlive a test, so each one is reset here; tests also run one at a time
        // for this reason.
        Engine.quit = false;
        Engine.errors.Clear();
        GameCont.TimeLeft = 0;
        PlayerController.disks = 0;
        PlayerController.embued = false;
        PlayerController.canInput = true;
        DayNight.day = true;
        DayNight.canChange = true;
        OperatingSystem.done = false;
        Motor.gas = -1;
        // A fixed seed makes Unity's random choices repeat from test to test.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    /// <summary>
    /// Blocks until the server has stopped, so the next test's server does not overlap it.
    /// </summary>
    public void Dispose() { server.StopAsync().Wait(); }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    /// <summary>What the server answers to updateKeys.php with that action, asked as the scripts ask.</summary>
    protected static string Server(string action, string page = "updateKeys.php")
    {
        WWWForm form = new WWWForm();
        form.AddField("action", action);
        return new WWW("http://game-server.example/boats/" + page, form).text;
    }

    /// <summary>The Game scene, started as a player starts it: the opening fade, then a key.</summary>
    protected static void StartGame()
    {
        Engine.Load("Game");
        Run("wait 3", "press Space");
    }

    /// <summary>The man carries his boat over the right edge until GameCont brings what is asked for;
    /// how many levels it took.</summary>
    protected static int SailTo(Func<bool> there)
    {
        int n = 0;
        // At most 300 steps, each putting boat and man at the right edge.
        for (; n < 300 && !there(); n++)
        {
            GC.Boat.transform.position = new Vector2(9.9f, -0.933f);
            GC.Man.transform.position = new Vector2(9.9f, -1.5f);
            Run("wait 0.1");
        }
        Assert.True(there());
        return n;
    }

    /// <summary>The names of what stands in the level.</summary>
    protected static System.Collections.Generic.List<string> Layer() { return GC.LevelLayer.Cast<Transform>().Select(t => t.name).ToList(); }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    protected static GameCont GC { get { return Find<GameCont>("GameController"); } }
}
