// Stand-in for the game's server (the TASKs of ClientConnection.php): state in memory, fields and answers in the
// game's own DES text (Bravotec.Encryption), answering any host it is reached for (WWW comes through http_proxy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Bravotec.Constants;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public class GameServer
{
    class User { public Dictionary<string, string> Device = new Dictionary<string, string>(); public string Latitude, Longitude; public int Score; public HashSet<string> Bought = new HashSet<string>(); public List<string> Clicked = new List<string>(); }
    class Account { public string Email, Password; public int EventScore; }

    readonly Bravotec.Encryption.Encryption des = new Bravotec.Encryption.Encryption();
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly string eventFile;
    WebApplication app;

    /// <summary>How often each TASK was asked.</summary>
    public readonly Dictionary<string, int> Counts = new Dictionary<string, int>();

    public GameServer(string eventFile) { this.eventFile = eventFile; }

    /// <summary>Starts listening on a loopback URL (port 0 takes a free one) and gives the address bound.</summary>
    public string Start(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        app = builder.Build();
        app.Run(Handle);
        app.StartAsync().Wait();
        return app.Services.GetRequiredService<Microsoft.AspNetCore.Hosting.Server.IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
    }

    public void Stop() { app?.StopAsync().Wait(); }

    async Task Handle(HttpContext ctx)
    {
        Dictionary<string, string> form = ctx.Request.HasFormContentType
            ? (await ctx.Request.ReadFormAsync()).ToDictionary(f => f.Key, f => f.Value.ToString())
            : new Dictionary<string, string>();
        string task;
        form.TryGetValue(Game.TASK, out task);
        string answer;
        lock (users) answer = Answer(task ?? string.Empty, form);
        Console.WriteLine("server: " + (task ?? "(no TASK)") + (answer == null ? " -> 400" : string.Empty));
        if (answer == null) { ctx.Response.StatusCode = 400; await ctx.Response.WriteAsync("unknown TASK"); return; }
        await ctx.Response.WriteAsync(answer);
    }

    string Plain(Dictionary<string, string> form, string key)
    {
        string value, plain;
        if (!form.TryGetValue(key, out value)) return string.Empty;
        return des.Decrypt(value, Game.BravotecProjectSC, out plain) ? plain : string.Empty;
    }

    string Encrypted(string text) { return des.DESEncrypt(text, Game.BravotecProjectSC); }

    User UserOf(Dictionary<string, string> form)
    {
        string id = Plain(form, Game.USER_ID);
        User u;
        if (!users.TryGetValue(id, out u)) users[id] = u = new User();
        return u;
    }

    string Answer(string task, Dictionary<string, string> form)
    {
        int n;
        Counts[task] = Counts.TryGetValue(task, out n) ? n + 1 : 1;
        switch (task)
        {
            case "APP_OPEN":
            case "STORE_OPEN":
                return task + " " + Counts[task];
            case "USER_EXISTS":
                return Encrypted(users.ContainsKey(Plain(form, Game.USER_ID)) ? Game.SUCCESS : Game.FIRST_CONNECTION);
            case "CREATE_USER":
                {
                    User u = UserOf(form);
                    foreach (string key in form.Keys.Where(k => k.StartsWith("DEVICE_"))) u.Device[key] = Plain(form, key);
                    return Encrypted(Game.SUCCESS);
                }
            case "GET_CHARACTER":
                {
                    string name = Plain(form, "CHARACTER_NAME");
                    return Encrypted(UserOf(form).Bought.Contains(name) ? name : "0");
                }
            case "SET_LOCATION":
                {
                    User u = UserOf(form);
                    u.Latitude = Plain(form, Game.LATITUDE);
                    u.Longitude = Plain(form, Game.LONGITUDE);
                    return "location " + u.Latitude + "," + u.Longitude;
                }
            case "EVENT_AVAILIBLE":
                return Event();
            case "SAVE_SCORE":
                {
                    int score;
                    int.TryParse(Plain(form, "SCORE"), out score);
                    UserOf(form).Score = score;
                    return Encrypted(Game.SUCCESS);
                }
            case "PACK_CLICKED":
                UserOf(form).Clicked.Add(Plain(form, "ITEM_NAME"));
                return Encrypted(Game.SUCCESS);
            case "BUY_ITEM":
                UserOf(form).Bought.Add(Plain(form, "ITEM_NAME"));
                return Encrypted(Game.SUCCESS);
            case "LOGIN":
                {
                    Account a;
                    bool ok = accounts.TryGetValue(Plain(form, Game.USER_NAME), out a) && a.Password == Plain(form, Game.PASSWORD);
                    return Encrypted(ok ? Game.SUCCESS : Game.FAIL);
                }
            case "VALIDATE_EMAIL":
                return Encrypted(Regex.IsMatch(Plain(form, Game.EMAIL), @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$") ? Game.SUCCESS : Game.FAIL);
            case "REGISTER":
                {
                    string name = Plain(form, Game.USER_NAME), email = Plain(form, Game.EMAIL);
                    if (accounts.ContainsKey(name)) return Encrypted(Game.USER_ALREADY_EXIST);
                    if (accounts.Values.Any(a => a.Email == email)) return Encrypted(Game.EMAIL_ALREADY_EXIST);
                    accounts[name] = new Account { Email = email, Password = Plain(form, Game.PASSWORD) };
                    return Encrypted(Game.SUCCESS);
                }
            case "ADD_SCORE":
                {
                    string name = Plain(form, Game.USER_NAME);
                    int score;
                    int.TryParse(Plain(form, "EVENT_SCORE"), out score);
                    Account a;
                    if (!accounts.TryGetValue(name, out a)) accounts[name] = a = new Account();
                    a.EventScore = Math.Max(a.EventScore, score);
                    return Encrypted(Game.SUCCESS);
                }
            case "SHOW_SCORES":
                {
                    var top = accounts.OrderByDescending(a => a.Value.EventScore).ThenBy(a => a.Key, StringComparer.Ordinal).Take(10)
                        .Select((a, i) => new Dictionary<string, object> { { "Rank", i + 1 }, { "UserName", a.Key }, { "EventScore", a.Value.EventScore } });
                    return Encrypted(JsonSerializer.Serialize(top));
                }
            default:
                return null;
        }
    }

    /// <summary>The event settings file's JSON, or an empty answer when there is none or it has expired.</summary>
    string Event()
    {
        if (eventFile == null || !File.Exists(eventFile)) return string.Empty;
        string json = File.ReadAllText(eventFile);
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            DateTime expires;
            if (!DateTime.TryParse(doc.RootElement.GetProperty("ExpirationDate").GetString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out expires) || expires < DateTime.Today)
                return string.Empty;
        }
        return Encrypted(json);
    }

    public static void Main(string[] args)
    {
        if (args.Length < 1) { Console.Error.WriteLine("usage: Server http://127.0.0.1:PORT [event.json]"); Environment.Exit(2); }
        GameServer server = new GameServer(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "event.json"));
        Console.WriteLine("game server stand-in listening on " + server.Start(args[0]));
        server.app.WaitForShutdown();
    }
}
