using Microsoft.Extensions.Hosting;
using System.Diagnostics;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>
/// The built player as a child process with a fresh data folder, pointed at the server's stand-in
/// that runs in this test process on a free localhost port.
/// </summary>
public sealed class Game : IDisposable
{
    static readonly Lazy<string> server = new(() =>
    {
        var app = GameServer.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.Start();
        return app.Urls.First();
    });
    static readonly HttpClient http = new();

    public const string Login = "wait 3\nclick LoginPanel/Btn_Login\nwait 1";
    public const string Enter = "click NavPanel/Home/Des/Info/Btn_Enter\nwait 0.4";
    public const string Next = "click GamePanel/DialogPanel/ClickArea\nwait 0.4";
    /// <summary>From entering a shipped chapter to its result: button 1 passes, 2 and 3 fail.</summary>
    public static string Play(int button) =>
        $"{Enter}\n{Next}\n{Next}\nclick GamePanel/ChoosePanel/Btns/{button}\n{Next}\nwait 1";

    readonly Process process;
    readonly StringBuilder log = new();
    public string Data { get; }
    /// <summary>What the game logged on standard error; the player is quit first, so that the log is whole.</summary>
    public string Log { get { Dispose(); lock (log) return log.ToString(); } }

    public Game(string data = null, string serverUrl = null, params string[] args)
    {
        Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8,
        };
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", Data }.Concat(args))
            info.ArgumentList.Add(a);
        info.Environment["CONSTELLATION_SERVER"] = serverUrl ?? server.Value;
        process = Process.Start(info);
        process.ErrorDataReceived += (_, e) => { lock (log) log.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    public static string ServerUrl => server.Value;

    /// <summary>Types the commands, one a line, and gives back what they printed.</summary>
    public string Do(string commands)
    {
        process.StandardInput.WriteLine(commands + "\nshow #end");
        var output = new StringBuilder();
        for (string line; (line = process.StandardOutput.ReadLine()) != "no such object: #end";)
            output.AppendLine(line ?? throw new Exception("the player ended:\n" + output + Log));
        return output.ToString();
    }

    /// <summary>What show printed for the path: a label's text without its quotes, "" for a bare object, null when not shown.</summary>
    public static string Shown(string output, string path)
    {
        var m = Regex.Matches(output, "^" + Regex.Escape(path) + "(?: (.*))?$", RegexOptions.Multiline).LastOrDefault();
        return m == null ? null : m.Groups[1].Value.Trim('\r').Trim('"');
    }

    public static int Number(string output, string path) => int.Parse(Shown(output, path).Split('/')[0].TrimStart('+'));

    /// <summary>The PlayerPrefs file of a data folder.</summary>
    public static string Prefs(string data) => Path.Combine(data, "Android/data/com.example.constellation/files/PlayerPrefs.json");

    /// <summary>A new data folder whose PlayerPrefs hold these values before the player starts.</summary>
    public static string DataWith(string prefs)
    {
        string data = Directory.CreateTempSubdirectory("game").FullName;
        Directory.CreateDirectory(Path.GetDirectoryName(Prefs(data)));
        File.WriteAllText(Prefs(data), prefs);
        return data;
    }

    /// <summary>Calls the server's stand-in as the game does, for another device of the same account.</summary>
    public static JsonElement Post(string path, object msg)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["msg"] = JsonSerializer.Serialize(msg) });
        string text = http.PostAsync(server.Value + path, form).Result.Content.ReadAsStringAsync().Result;
        return JsonDocument.Parse(text).RootElement;
    }

    /// <summary>A new account on the server, with the chapters' progress that the game would have saved.</summary>
    public static string Account(string plotStr = "", string girlStr = "")
    {
        string id = Post("/Login/UserInfo/", new { ID = "-1" }).GetProperty("data").GetProperty("userID").GetString();
        Post("/Game/DataSave/", new { ID = id, plotStr, girlStr });
        return id;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.StandardInput.WriteLine("quit");
        if (!process.WaitForExit(10000)) process.Kill();
        process.WaitForExit();
    }
}
