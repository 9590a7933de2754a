// Stand-in for the game's server: an in-memory HTTP API speaking the client's form + JSON protocol.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer;

public static class Server
{
    // One player's saved state. Guarded by Server's lock.
    private sealed class Account
    {
        public string Id;
        public int Gold = 20, Charm;
        public bool MaxChicken, PlotCool;
        public string PlotStr = "", GirlStr = "";
        public readonly SortedSet<int> Achvs = new();
        public DateTime? SignedOn;
    }

    // Thrown by a handler to answer status "error" with a message shown to the player.
    private sealed class GameError(string message) : Exception(message);

    private sealed class Request(Dictionary<string, string> fields)
    {
        public string this[string key] => fields.TryGetValue(key, out var v) ? v : null;
        public bool Has(string key) => fields.ContainsKey(key);
        public int Int(string key) =>
            int.TryParse(this[key]?.Trim(), out var n) ? n : throw new GameError("参数错误：" + key);
    }

    private delegate Dictionary<string, object> Handler(Account acc, Request req);

    // Sign-in wheel, slot = propID: (charm, gold, stamina).
    private static readonly (int Charm, int Gold, int Phy)[] SignSlots =
    [
        (5, 0, 0), (0, 5, 0), (0, 0, 2), (10, 0, 0), (0, 10, 0), (0, 0, 5), (20, 0, 0), (0, 20, 0),
    ];

    // Store props by propID: (price, charm added, sets maxChicken, sets plotCool). "0" = stamina, added by the client.
    private static readonly Dictionary<string, (int Price, int Charm, bool Chicken, bool Cool)> Props = new()
    {
        ["0"] = (10, 0, false, false), ["1"] = (30, 0, true, false), ["2"] = (30, 0, false, true),
        ["3"] = (5, 5, false, false), ["4"] = (10, 12, false, false), ["5"] = (20, 25, false, false),
    };

    // Paid items by itemID: (gold, sets maxChicken and plotCool). 1200's stamina is added by the client.
    private static readonly Dictionary<int, (int Gold, bool Pack)> PayItems = new()
    {
        [1001] = (60, false), [1002] = (150, false), [1003] = (390, false), [1100] = (100, true), [1200] = (30, false),
    };

    private static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Accounts of one app instance; every access holds the lock on the store.
    private sealed class Store
    {
        public readonly Dictionary<string, Account> Accounts = new();
        public int NextId = 10001;
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (!args.Any(a => a == "--urls" || a.StartsWith("--urls=")))
            builder.WebHost.UseUrls("http://127.0.0.1:5000");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var store = new Store();
        void Map(string path, Handler handler) =>
            app.MapPost(path, async ctx => await Results.Json(await Handle(ctx, store, handler), Json).ExecuteAsync(ctx));

        Map("/Login/UserInfo/", null); // login is special-cased in Handle
        Map("/Login/Sign/", Sign);
        Map("/Game/DataSave/", (a, r) =>
        {
            if (r.Has("girlStr")) a.GirlStr = r["girlStr"];
            if (r.Has("plotStr")) a.PlotStr = r["plotStr"];
            return new();
        });
        Map("/Game/PlotEnd/", PlotEnd);
        Map("/Game/GirlPhyFull/", Spend5);
        Map("/Game/PlotCool/", Spend5);
        Map("/Game/FAQEnd/", (a, r) =>
        {
            int n = r.Int("correctNum");
            if (n < 0) throw new GameError("参数错误：correctNum");
            a.Gold += n;
            return new() { ["gold"] = a.Gold };
        });
        Map("/Game/AchvAward/", AchvAward);
        Map("/Game/BallAward/", (a, r) =>
        {
            int prize = r.Int("gold");
            if (prize < 0) throw new GameError("参数错误：gold");
            a.Gold += prize - 2;
            return new() { ["gold"] = a.Gold };
        });
        Map("/Store/BuyProp/", BuyProp);
        Map("/Store/GetGold/", (a, r) => Wallet(a));
        Map("/ThirdParty/IOS/pay_callback.php", Pay);
        Map("/ThirdParty/MiGu/pay_callback.php", Pay);
        return app;
    }

    // Parses `msg`, finds the account, runs the handler and wraps its answer.
    private static async Task<object> Handle(HttpContext ctx, Store store, Handler handler)
    {
        try
        {
            var req = ParseMsg(ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync())["msg"].ToString() : null);
            lock (store)
            {
                string id = req["ID"] ?? "";
                if (handler == null) return Answer("success", "ok", UserInfo(Login(store, id)));
                if (!store.Accounts.TryGetValue(id, out var acc)) throw new GameError("账号不存在");
                return Answer("success", "ok", handler(acc, req));
            }
        }
        catch (GameError e)
        {
            return Answer("error", e.Message, new Dictionary<string, object>());
        }
    }

    private static object Answer(string status, string message, Dictionary<string, object> data) =>
        new { status, message, data };

    private static Request ParseMsg(string msg)
    {
        if (string.IsNullOrWhiteSpace(msg)) throw new GameError("请求格式错误");
        try
        {
            using var doc = JsonDocument.Parse(msg);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new GameError("请求格式错误");
            return new Request(doc.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ToString()));
        }
        catch (JsonException)
        {
            throw new GameError("请求格式错误");
        }
    }

    // "-1" (or no ID) makes a new account with a fresh id; an unknown ID makes one under that id.
    private static Account Login(Store store, string id)
    {
        if (id == "-1" || id.Trim() == "")
        {
            do id = (store.NextId++).ToString(); while (store.Accounts.ContainsKey(id));
        }
        if (!store.Accounts.TryGetValue(id, out var acc)) store.Accounts[id] = acc = new Account { Id = id };
        return acc;
    }

    private static string Flag(bool b) => b ? "1" : "0";

    private static Dictionary<string, object> UserInfo(Account a) => new()
    {
        ["userID"] = a.Id,
        ["isSign"] = Flag(a.SignedOn == DateTime.Today),
        ["maxChicken"] = Flag(a.MaxChicken),
        ["plotCool"] = Flag(a.PlotCool),
        ["plotStr"] = a.PlotStr,
        ["girlStr"] = a.GirlStr,
        ["achvStr"] = JsonSerializer.Serialize(a.Achvs.ToDictionary(i => i.ToString(), _ => "1")),
        ["charm"] = a.Charm,
        ["gold"] = a.Gold,
    };

    private static Dictionary<string, object> Sign(Account a, Request r)
    {
        if (a.SignedOn == DateTime.Today) throw new GameError("今天已经签到过了");
        int slot = Random.Shared.Next(SignSlots.Length);
        var (charm, gold, phy) = SignSlots[slot];
        a.Charm += charm;
        a.Gold += gold;
        a.SignedOn = DateTime.Today;
        return new() { ["charm"] = a.Charm, ["gold"] = a.Gold, ["phyAdd"] = phy, ["propID"] = slot };
    }

    private static Dictionary<string, object> PlotEnd(Account a, Request r)
    {
        string result = r["result"];
        if (result != "0" && result != "1") throw new GameError("参数错误：result");
        if (r.Has("plotStr")) a.PlotStr = r["plotStr"];
        if (result == "1")
        {
            a.Charm += r["firstPass"] == "1" ? 20 : 10;
            a.Gold += 10;
        }
        else a.Charm += 2;
        return new() { ["charm"] = a.Charm, ["gold"] = a.Gold };
    }

    private static Dictionary<string, object> Spend5(Account a, Request r)
    {
        bool ok = a.Gold >= 5;
        if (ok) a.Gold -= 5;
        return new() { ["result"] = ok ? "success" : "fail", ["gold"] = a.Gold };
    }

    private static Dictionary<string, object> AchvAward(Account a, Request r)
    {
        int id = r.Int("achvID"), type = id / 100, n = id % 100;
        int award = type switch { 1 => 10, 2 => 5, 3 => 20, _ => 0 };
        if (award == 0 || n < 1 || n > 12) throw new GameError("成就不存在");
        if (!a.Achvs.Add(id)) throw new GameError("奖励已经领取过了");
        a.Gold += award;
        return new() { ["gold"] = a.Gold, ["achvID"] = id };
    }

    private static Dictionary<string, object> BuyProp(Account a, Request r)
    {
        string propId = r["propID"]?.Trim() ?? "";
        if (!Props.TryGetValue(propId, out var p)) throw new GameError("道具不存在");
        bool ok = a.Gold >= p.Price;
        if (ok)
        {
            a.Gold -= p.Price;
            a.Charm += p.Charm;
            a.MaxChicken |= p.Chicken;
            a.PlotCool |= p.Cool;
        }
        var data = Wallet(a);
        data["result"] = ok ? "success" : "fail";
        data["propID"] = propId;
        return data;
    }

    private static Dictionary<string, object> Pay(Account a, Request r)
    {
        if (!int.TryParse(r["itemID"]?.Trim(), out int item) || !PayItems.TryGetValue(item, out var p))
            throw new GameError("商品不存在");
        a.Gold += p.Gold;
        if (p.Pack) a.MaxChicken = a.PlotCool = true;
        return Wallet(a);
    }

    private static Dictionary<string, object> Wallet(Account a) => new()
    {
        ["gold"] = a.Gold, ["charm"] = a.Charm, ["maxChicken"] = Flag(a.MaxChicken), ["plotCool"] = Flag(a.PlotCool),
    };
}
