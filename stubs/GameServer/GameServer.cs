// Stands in for the game's server: answers the requests HttpTool sends (POST /<Endpoint>, JSON body,
// header "token"), keeps each player's state in memory and serves config.json as the game config.
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
    class Player
    {
        public int Id;
        public string Token;
        public JsonData Device, GameData = Obj();
        public long CreateTime = Now();
        public bool Bound, InitAwarded;
        public int Packet, Fake, Total, Today, SignedCount;
        public long LastSigned;
        public DateTime Day = DateTime.Now.Date;
        public List<JsonData> Events = new List<JsonData>(), Withdrawals = new List<JsonData>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly Thread thread;
    readonly JsonData cfg;
    readonly int port;
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Dictionary<string, Player> wxAccounts = new Dictionary<string, Player>();
    int nextId;

    public GameServer(int port, string configPath = null)
    {
        this.port = port;
        cfg = JsonMapper.ToObject(File.ReadAllText(configPath ?? Path.Combine(AppContext.BaseDirectory, "config.json")));
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        thread = new Thread(Loop) { IsBackground = true };
        thread.Start();
    }

    public void Dispose()
    {
        listener.Close();
        thread.Join(2000);
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { return; }
            try { Handle(ctx); } catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string path = req.Url.AbsolutePath.Trim('/'), token = req.Headers["token"] ?? "", type = "application/json; charset=utf-8", note;
        byte[] body;
        if (req.HttpMethod == "POST")
        {
            JsonData r;
            try
            {
                string text = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                r = Api(path, token, string.IsNullOrWhiteSpace(text) ? Obj() : JsonMapper.ToObject(text));
            }
            catch (Exception e) { r = Fail(200002, "bad request: " + e.Message); }
            note = r["code"].ToString();
            body = Encoding.UTF8.GetBytes(r.ToJson());
        }
        else if (path == "getSysTime.do")
        {
            var now = DateTime.Now;
            body = Encoding.UTF8.GetBytes(new JsonData { ["sysTime2"] = now.ToString("yyyy-MM-dd HH:mm:ss"), ["sysTime1"] = now.ToString("yyyyMMddHHmmss") }.ToJson());
            note = "time";
        }
        else if ((path.StartsWith("avatar/") || path.StartsWith("icon/")) && path.EndsWith(".png"))
        {
            body = Png(path.Aggregate(17, (h, c) => h * 31 + c));
            type = "image/png";
            note = "png";
        }
        else if (path.StartsWith("download/"))
        {
            // The file to install: a package stand-in, its bytes made from its name.
            body = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat(path + "\n", 1000)));
            type = "application/vnd.android.package-archive";
            note = "file";
        }
        else if (path == "")
        {
            body = Encoding.UTF8.GetBytes("<html><body>game server</body></html>");
            type = "text/html; charset=utf-8";
            note = "page";
        }
        else
        {
            ctx.Response.StatusCode = 404;
            body = new byte[0];
            note = "404";
        }
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.HttpMethod} /{path} token={(token.Length > 8 ? token.Substring(0, 8) : token)} -> {note}");
    }

    JsonData Api(string endpoint, string token, JsonData q)
    {
        if (endpoint == "Register")
        {
            var np = new Player { Id = ++nextId, Token = NewToken(), Device = q };
            players[np.Token] = np;
            return Ok(new JsonData { ["token"] = np.Token });
        }
        if (endpoint == "GetGameConfigData") return Config(q);
        if (endpoint == "GetRecommendData") return Recommend();
        if (!players.TryGetValue(token, out Player p)) return Fail(200001, "token invalid");
        if (p.Day != DateTime.Now.Date) { p.Day = DateTime.Now.Date; p.Today = 0; }
        switch (endpoint)
        {
            case "Wxbind":
                string code = q.ContainsKey("code") ? q["code"].ToString() : "";
                if (code == "" || cfg["refusedWxCodes"].Cast<JsonData>().Any(c => c.ToString() == code)) return Fail(200003, "wechat code refused");
                if (wxAccounts.TryGetValue(code, out Player known)) p = known;
                else if (!p.Bound)
                {
                    p.Bound = true;
                    p.Token = NewToken();
                    players[p.Token] = p;
                    wxAccounts[code] = p;
                }
                return Ok(new JsonData { ["nickname"] = "微信用户" + p.Id, ["avatar"] = $"http://127.0.0.1:{port}/avatar/{p.Id}.png", ["token"] = p.Token });
            case "WXLoin":
                p.Device = q;
                var d = Balances(p);
                d["game_data"] = p.GameData;
                d["game_common"] = new JsonData { ["sign"] = new JsonData { ["last_signed_time"] = p.LastSigned, ["signed_count"] = p.SignedCount } };
                d["create_time"] = p.CreateTime;
                d["aid"] = cfg["aid"];
                d["group"] = cfg["group"];
                d["promotion"] = cfg["promotion"];
                d["wechat_binded"] = p.Bound;
                return Ok(d);
            case "WXSetHBMoneyUp":
                var set = q["set"];
                foreach (string key in set.Keys) p.GameData[key] = set[key];
                // A "sign" key in a set signs the player in for today (once a day).
                if (set.ContainsKey("sign") && DateTimeOffset.FromUnixTimeSeconds(p.LastSigned).LocalDateTime.Date != DateTime.Now.Date)
                {
                    p.SignedCount++;
                    p.LastSigned = Now();
                }
                return Ok(null);
            case "AdEvent":
                p.Events.Add(q);
                return Ok(null);
            case "Adreward":
                if (p.Today >= Int(cfg["EveryDayMaxAdNum"])) return Fail(200007, "daily video limit reached");
                int reward = Math.Clamp((int)(Num(q["ecpm"]) * Num(cfg["AdRewardCoinsPerEcpm"]) / (1 + Num(cfg["AdRewardDecayPerVideo"]) * p.Today)), Int(cfg["AdRewardMin"]), Int(cfg["AdRewardMax"]));
                int fake = FakeFor(reward);
                p.Packet += reward;
                p.Fake += fake;
                p.Today++;
                p.Total++;
                var ad = Balances(p);
                ad["reward"] = reward;
                ad["fake_packet"] = fake;
                return Ok(ad);
            case "AddPacket":
                p.Packet += Int(q["packet"]);
                return Ok(Balances(p));
            case "InitAward":
                if (!p.InitAwarded)
                {
                    int start = Math.Clamp((int)(Num(q["ecpm"]) * Num(cfg["InitAwardCoinsPerEcpm"])), Int(cfg["InitAwardMin"]), Int(cfg["InitAwardMax"]));
                    p.Packet += start;
                    p.Fake += FakeFor(start);
                    p.InitAwarded = true;
                }
                return Ok(Balances(p));
            case "WXPay":
                string item = Int(q["item_id"]).ToString();
                if (!cfg["WithdrawItemCents"].ContainsKey(item)) return Fail(200010, "unknown item");
                int cents = Int(cfg["WithdrawItemCents"][item]), need = Int(cfg["WithdrawNeedVideos"][item]) - p.Total;
                // The game shows msg * 2 as the videos still needed.
                if (need > 0) return new JsonData { ["code"] = 200019, ["msg"] = ((need + 1) / 2).ToString(), ["data"] = new JsonData { ["need"] = need } };
                int coins = cents * Int(cfg["CoinsPerYuan"]) / 100;
                if (p.Packet < coins) return Fail(200011, "余额不足");
                p.Packet -= coins;
                p.Withdrawals.Insert(0, new JsonData { ["amount"] = cents, ["fee"] = cents / 100.0, ["time"] = Now() });
                return Ok(Balances(p));
            case "WXFakePay":
                return Fail(200012, "fake packets cannot be withdrawn");
            case "WXquery":
                int page = q.ContainsKey("page") ? Int(q["page"]) : 1, size = q.ContainsKey("size") ? Int(q["size"]) : 10;
                var list = new JsonData();
                list.SetJsonType(JsonType.Array);
                foreach (var w in p.Withdrawals.Skip(Math.Max(0, page - 1) * size).Take(size)) list.Add(w);
                return Ok(new JsonData { ["list"] = list });
        }
        return Fail(200004, "unknown endpoint");
    }

    JsonData Config(JsonData q)
    {
        JsonData data = cfg;
        if (q.ContainsKey("topics"))
        {
            data = Obj();
            foreach (string key in q["topics"].ToString().Split(','))
            {
                if (cfg.ContainsKey(key)) data[key] = cfg[key];
                if (key == "needVersions") data["zcwzqDownLoadUrl"] = Url(cfg["zcwzqDownLoadUrl"].ToString());
            }
        }
        return Ok(data);
    }

    /// <summary>The recommended games of recommendGames, their icon and file paths made into this server's URLs.</summary>
    JsonData Recommend()
    {
        var list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (JsonData game in cfg["recommendGames"])
        {
            var g = JsonMapper.ToObject(game.ToJson());
            g["icon_url"] = Url(g["icon_url"].ToString());
            g["download_url"] = Url(g["download_url"].ToString());
            list.Add(g);
        }
        return new JsonData { ["status"] = 1, ["code"] = 200000, ["message"] = "ok", ["data"] = list };
    }

    /// <summary>A path on this server as a full URL; a full URL (or none) as it is.</summary>
    string Url(string u) => u == "" || u.Contains("://") ? u : $"http://127.0.0.1:{port}/{u}";

    int FakeFor(int reward) => Math.Max(1, (int)(reward * Num(cfg["FakePerReward"])));

    static JsonData Balances(Player p) => new JsonData
    {
        ["reward_total_count"] = p.Total,
        ["reward_today_count"] = p.Today,
        ["remain_packet"] = p.Packet,
        ["remain_fake_packet"] = p.Fake,
    };

    static JsonData Ok(JsonData data)
    {
        var r = new JsonData { ["code"] = 200000, ["msg"] = "ok" };
        if (data != null) r["data"] = data;
        return r;
    }

    static JsonData Fail(int code, string msg) => new JsonData { ["code"] = code, ["msg"] = msg };

    static JsonData Obj()
    {
        var o = new JsonData();
        o.SetJsonType(JsonType.Object);
        return o;
    }

    static double Num(JsonData j) => j.IsDouble ? (double)j : j.IsLong ? (long)j : j.IsInt ? (int)j : double.Parse(j.ToString(), CultureInfo.InvariantCulture);
    static int Int(JsonData j) => (int)Num(j);
    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    static string NewToken() => Guid.NewGuid().ToString("N");

    /// <summary>A 16x16 PNG of one colour picked from the seed.</summary>
    static byte[] Png(int seed)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < 16; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < 16; x++) raw.Write(new[] { (byte)seed, (byte)(seed >> 8), (byte)(seed >> 16) }, 0, 3);
        }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        Chunk(png, "IHDR", new byte[] { 0, 0, 0, 16, 0, 0, 0, 16, 8, 2, 0, 0, 0 });
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (byte b in td)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
        }
        Be(s, (uint)data.Length);
        s.Write(td, 0, td.Length);
        Be(s, ~crc);
    }

    static void Be(Stream s, uint v)
    {
        for (int i = 24; i >= 0; i -= 8) s.WriteByte((byte)(v >> i));
    }
}
