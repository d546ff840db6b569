using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads a scene, then runs the game between the lines it reads (typed or piped), one command a line:
///   wait SECONDS | press KEY | hold KEY SECONDS | type TEXT | click NAME | look | # comment
/// KEY is a KeyCode name (Tab, Return, Escape, M, Space, W, A, S, D, UpArrow...; Enter, Esc, Up, Down, Left, Right too).
/// At the end of the input the game quits, as closing its window would.
/// Options: --scene NAME (default Credits), --seed N.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Credits";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[++i], CultureInfo.InvariantCulture));
            else
            {
                Console.Error.WriteLine("usage: Host [--scene NAME] [--seed N]  (commands on standard input)");
                return 2;
            }
        }

        Scenes.Register();
        try { Engine.Load(scene); }
        catch (KeyNotFoundException)
        {
            Console.Error.WriteLine("no scene " + scene + " (Credits, Game, End, GameDry, ApocScene)");
            return 2;
        }

        string line;
        while (!Engine.quit && (line = Console.In.ReadLine()) != null)
        {
            try { Run(line); }
            catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
        }

        if (!Engine.quit) Application.Quit();
        if (Engine.errors.Count > 0) Console.Error.WriteLine(Engine.errors.Count + " script error(s)");
        return 0;
    }

    /// <summary>Runs one command line (see the class summary). Unknown commands are reported, not fatal.</summary>
    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        int space = line.IndexOf(' ');
        string cmd = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        switch (cmd)
        {
            case "wait":
                Engine.Run(Seconds(words, 0));
                break;
            case "press":
            {
                KeyCode key = Key(words);
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            }
            case "hold":
            {
                KeyCode key = Key(words);
                Input.SetKey(key, true);
                Engine.Run(Seconds(words, 1));
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            }
            case "type":
                Engine.Frame();             // a focus asked for in the last frame takes effect first
                Input.Type(rest);
                Engine.Frame();
                break;
            case "click":
                Click(rest);
                break;
            case "look":
                Console.WriteLine(Look());
                break;
            default:
                Console.WriteLine("? unknown command: " + line);
                break;
        }
    }

    static float Seconds(string[] words, int index)
    {
        if (words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return s;
        throw new ArgumentException("expected a number of seconds");
    }

    static readonly Dictionary<string, KeyCode> aliases = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "Enter", KeyCode.Return }, { "Esc", KeyCode.Escape }, { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow },
        { "Left", KeyCode.LeftArrow }, { "Right", KeyCode.RightArrow },
    };

    static KeyCode Key(string[] words)
    {
        if (words.Length == 0) throw new ArgumentException("expected a key name");
        if (aliases.TryGetValue(words[0], out KeyCode alias)) return alias;
        if (Enum.TryParse(words[0], true, out KeyCode key)) return key;
        throw new ArgumentException("unknown key: " + words[0]);
    }

    static void Click(string name)
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go.name == name && go.activeInHierarchy && go.GetComponent<Button>() != null)
            {
                go.GetComponent<Button>().onClick.Invoke();
                Engine.Frame();
                return;
            }
        }
        Console.WriteLine("? no button on screen: " + name);
    }

    /// <summary>What the screen shows: the scene and level, every visible text, where the man, the boat, the
    /// control room's water and the objects of the level stand, and how far its switch is turned.</summary>
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene ").Append(Engine.sceneName);
        if (Engine.sceneName == "Game") sb.Append(", level ").Append(GameCont.currentLevel);
        sb.Append('\n');
        HashSet<Graphic> hidden = new HashSet<Graphic>();   // a placeholder shows only while its field is empty
        foreach (GameObject go in Engine.SceneObjects())
        {
            InputField field = go.GetComponent<InputField>();
            if (field != null && field.placeholder != null && field.text.Length > 0) hidden.Add(field.placeholder);
        }
        foreach (GameObject go in Engine.SceneObjects())
        {
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled && go.activeInHierarchy && !string.IsNullOrEmpty(t.text) && !hidden.Contains(t))
                sb.Append("  ").Append(go.name).Append(": ").Append(t.text.Replace("\r", "").Replace("\n", " | ")).Append('\n');
        }
        foreach (string name in new[] { "Guy", "Boat", "Water" })
        {
            GameObject go = GameObject.Find(name);
            if (go != null) sb.Append("  ").Append(name).Append(' ').Append(Pos(go.transform)).Append('\n');
        }
        GameObject lever = GameObject.Find("Switch");
        if (lever != null) sb.Append("  Switch turned ").Append(lever.transform.rotation.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture)).Append('\n');
        GameObject layer = GameObject.Find("LevelLayer");
        if (layer != null)
        {
            List<string> children = new List<string>();
            foreach (Transform child in layer.transform) children.Add(child.name + " " + Pos(child));
            sb.Append("  LevelLayer: ").Append(children.Count == 0 ? "(empty)" : string.Join(", ", children)).Append('\n');
        }
        return sb.ToString().TrimEnd('\n');
    }

    static string Pos(Transform t)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", t.position.x, t.position.y);
    }
}
