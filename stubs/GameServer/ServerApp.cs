// Stand-in for the game's server (the boats/*.php pages at http://game-server.example/boats/).
// It keeps everything in memory for as long as it runs. The game reaches it through the proxy setting
// http_proxy=http://127.0.0.1:PORT, so it answers whatever host a request names and routes on the page name
// alone (read.php, updateViews.php, write.php, destroy.php, updateKeys.php). Answers are plain text.

public static class ServerApp
{
    /// <summary>Builds the server. Takes the usual ASP.NET Core arguments (e.g. --urls) and
    /// --messages PATH: a file of messages to start with, one a line, as message&lt;name.</summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var state = new ServerState();
        string? messagesPath = builder.Configuration["messages"];
        if (!string.IsNullOrEmpty(messagesPath))
            state.LoadMessages(messagesPath);
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        app.Run(async context =>
        {
            var form = context.Request.HasFormContentType
                ? await context.Request.ReadFormAsync()
                : FormCollection.Empty;
            string page = Path.GetFileName(context.Request.Path.Value ?? "");
            string? answer = context.RequestServices.GetRequiredService<ServerState>().Answer(page, form);
            if (answer == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                answer = "no page " + page;
            }
            context.Response.ContentType = "text/plain; charset=utf-8";
            await context.Response.WriteAsync(answer);
        });
        return app;
    }
}

/// <summary>The server's data: the messages in bottles and the shared counters of updateKeys.php.</summary>
public class ServerState
{
    class Message
    {
        public int Id;
        public string Text = "";
        public string Name = "";
        public int Views;
    }

    readonly object gate = new();
    readonly List<Message> messages = new();
    int nextId = 1;

    int keys;
    string password = NewPassword();
    int sent, destroyed, taps, anomalies, midnight;
    bool worldEnded;
    string note = "";

    public void LoadMessages(string path)
    {
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().Length == 0)
                continue;
            int cut = line.LastIndexOf('<');
            if (cut < 0)
                AddMessage(line, "");
            else
                AddMessage(line.Substring(0, cut), line.Substring(cut + 1));
        }
    }

    void AddMessage(string text, string name)
    {
        messages.Add(new Message { Id = nextId++, Text = text, Name = name });
    }

    /// <summary>The answer of a page to the given form, or null if there is no such page.</summary>
    public string? Answer(string page, IFormCollection form)
    {
        lock (gate)
        {
            switch (page)
            {
                case "read.php":
                    if (messages.Count == 0)
                        return "0<<<0";
                    var m = messages[Random.Shared.Next(messages.Count)];
                    return $"{m.Id}<{m.Text}<{m.Name}<{m.Views}";

                case "updateViews.php":
                {
                    var found = Find(form["idnum"]);
                    if (found == null)
                        return "no message " + form["idnum"];
                    found.Views++;
                    return found.Views.ToString();
                }

                case "write.php":
                    AddMessage(form["message"].ToString(), form["name"].ToString());
                    return "0";

                case "destroy.php":
                {
                    var found = Find(form["idnum"]);
                    if (found == null)
                        return "no message " + form["idnum"];
                    messages.Remove(found);
                    return "destroyed " + found.Id;
                }

                case "updateKeys.php":
                    return UpdateKeys(form["action"].ToString(), form);

                default:
                    return null;
            }
        }
    }

    Message? Find(string? idnum)
    {
        return int.TryParse(idnum, out int id) ? messages.Find(m => m.Id == id) : null;
    }

    string UpdateKeys(string action, IFormCollection form)
    {
        switch (action)
        {
            case "read":
                return keys.ToString();
            case "write":
                int.TryParse(form["keysCollected"], out int collected);
                keys += collected;
                return keys.ToString();
            case "reset":
                keys = 0;
                return "reset";

            case "PWCheck":
                return password;
            case "PWUpdate":
                password = form["NewPass"].ToString();
                return "PW Reset";

            case "sentUpdate":
                return (++sent).ToString();
            case "destroyUpdate":
                return (++destroyed).ToString();
            case "updateAnom":
                return (++anomalies).ToString();
            case "updateTapsOff":
                return (++taps).ToString();

            case "updateMidnight":
                return (++midnight).ToString();
            case "MIDNIGHT":
                worldEnded = true;
                return "MIDNIGHT";
            case "checkMidnight":
                return worldEnded ? "1" : "0";

            case "telemetry":
                return $"{sent}\t{destroyed}\t{taps}\t{anomalies}\t{midnight}";

            case "readNote":
                return note;
            case "updateNote":
                note = form["NewPass"].ToString();
                return "0";

            case "VCheck":
                return "1";

            default:
                return "unknown action " + action;
        }
    }

    /// <summary>A password as DBManager.GenPassword makes them: 3-6 letters, then 3-4 digits.</summary>
    static string NewPassword()
    {
        const string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        var password = new System.Text.StringBuilder();
        int letterCount = Random.Shared.Next(3, 7);
        int digitCount = Random.Shared.Next(3, 5);
        for (int i = 0; i < letterCount; i++)
            password.Append(letters[Random.Shared.Next(letters.Length)]);
        for (int i = 0; i < digitCount; i++)
            password.Append(Random.Shared.Next(10));
        return password.ToString();
    }
}
