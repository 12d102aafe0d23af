// Stands in for the game's HTTP server (game/1_0_0/index.php?m=…&c=…&a=…): users, items, battles, clans, equipment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using LitJson;

public class Row { public long id; public int type; public string item_id; public int num; }

public class User
{
    public int id, coin, diamond, exp, physical, clan_id, coin1, coin5, diamond1, diamond5;
    public string nick, witch_id, dia1_time;
    public List<Row> items = new List<Row>();
    public List<int> passed = new List<int>();
}

public class World
{
    public List<User> users = new List<User>();
    public long nextItem = 1;
    public Dictionary<string, int> equip = new Dictionary<string, int> { { "1", 1 }, { "2", 1 }, { "3", 1 } };
    public Dictionary<string, string> clans = new Dictionary<string, string> { { "1", "Witches" } };
}

public static class GameServer
{
    const int Card = 0, Fragment = 1, Jewel = 2;
    const int ComposeNum = 10, ComposePrice = 100, PhysicalMax = 100, EquipMax = 5;
    const int Refused = 1, NoUser = 2, NotEnough = 3, NotFound = 4;
    static readonly Dictionary<string, int> Price = new Dictionary<string, int>
    {
        { "card", 50 }, { "fragment", 5 }, { "physical", 1 }, { "jewel1", 10 }, { "jewel2", 20 }, { "jewel3", 40 }, { "jewel4", 80 }, { "jewel5", 160 },
    };
    static Dictionary<string, int> JewelCost = new Dictionary<string, int> { { "coin1", 100 }, { "coin5", 450 }, { "diamond1", 10 }, { "diamond5", 45 } };

    static World world = new World();
    static string stateFile;
    static List<string> seedCards = new List<string>(), seedJewels = new List<string>();
    static Dictionary<string, string> jewelLevels = new Dictionary<string, string>();
    static string seedWitch = "";
    static Dictionary<long, int> battles = new Dictionary<long, int>();
    static long nextBattle = 1;

    // GameServer PORT [STATE_FILE] [CONFIG_DIR]: the state file keeps the users between starts; the game's
    // config XML gives a new user's witch (the first of witch_config), starting fragments (the first three basic cards)
    // and jewels (the first two available), the jewels' levels (their sell price) and the jewel offers' prices (shop_config's extra and price).
    public static void Main(string[] args)
    {
        stateFile = args.Length > 1 ? args[1] : null;
        if (stateFile != null && File.Exists(stateFile)) world = JsonMapper.ToObject<World>(File.ReadAllText(stateFile));
        if (args.Length > 2) ReadConfig(args[2]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("GameServer listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var q = ctx.Request.QueryString;
            string route = q["m"] + "/" + q["c"] + "/" + q["a"];
            JsonData reply;
            try { reply = Handle(route, HttpUtility.ParseQueryString(body)); }
            catch (Exception e) { reply = Fail(Refused, e.Message); }
            if (stateFile != null) File.WriteAllText(stateFile, JsonMapper.ToJson(world));
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJson());
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static void ReadConfig(string dir)
    {
        IEnumerable<XElement> Items(string name) =>
            File.Exists(Path.Combine(dir, name)) ? XDocument.Load(Path.Combine(dir, name)).Root.Elements() : Enumerable.Empty<XElement>();
        seedCards = Items("card_config.xml").Where(e => (string)e.Attribute("sort") == "1").Select(e => (string)e.Attribute("id")).Take(3).ToList();
        jewelLevels = Items("jewel_config.xml").ToDictionary(e => (string)e.Attribute("id"), e => (string)e.Attribute("level"));
        seedJewels = Items("jewel_config.xml").Where(e => (string)e.Attribute("available") == "1").Select(e => (string)e.Attribute("id")).Take(2).ToList();
        seedWitch = Items("witch_config.xml").Select(e => (string)e.Attribute("id")).FirstOrDefault() ?? "";
        foreach (XElement e in Items("shop_config.xml").Where(e => e.Attribute("extra") != null)) JewelCost[(string)e.Attribute("extra")] = (int)e.Attribute("price");
    }

    static JsonData Handle(string route, System.Collections.Specialized.NameValueCollection f)
    {
        JsonData d = Obj();
        User u = Find(Int(f["user_id"]));
        switch (route)
        {
            case "user/index/login":
                u = Find(Int(f["id"])) ?? NewUser(Int(f["id"]));
                u.physical = PhysicalMax; // rested since the last login
                d["user"] = UserJson(u);
                d["items"] = Arr(u.items.Select(RowJson));
                d["price"] = Obj();
                foreach (var p in Price) d["price"][p.Key] = p.Value;
                d["compose"] = Obj();
                d["compose"]["num"] = ComposeNum;
                d["compose"]["price"] = ComposePrice;
                d["ts"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                d["map_level"] = Arr(u.passed.Select(i => new JsonData(i)));
                d["jewel"] = JewelJson(u);
                return Ok(d);
            case "user/index/info":
                u = Find(Int(f["id"]));
                if (u == null) return Fail(NoUser, "no such user");
                d["user"] = UserJson(u);
                return Ok(d);
            case "user/index/find":
                string key = f["key"] ?? "";
                d["users"] = Arr(world.users.Where(x => x.id.ToString() == key || (key != "" && x.nick.Contains(key))).Select(UserJson));
                return Ok(d);
            case "user/index/friend":
                d["users"] = Arr(world.users.Where(x => x.id != Int(f["id"])).Select(UserJson));
                return Ok(d);
            case "user/index/nick":
                u = Find(Int(f["id"]));
                string nick = HttpUtility.UrlDecode(f["nick"] ?? "");
                if (u == null) return Fail(NoUser, "no such user");
                if (nick.Trim() == "") return Fail(Refused, "empty nick");
                u.nick = nick;
                d["user"] = UserJson(u);
                return Ok(d);
            case "battle/index/start":
                if (u == null) return Fail(NoUser, "no such user");
                if (u.physical < 1) return Fail(NotEnough, "not enough physical");
                u.physical--;
                battles[nextBattle] = u.id;
                d["battle_id"] = nextBattle++;
                d["physical"] = u.physical;
                return Ok(d);
            case "battle/index/win":
            case "battle/index/lose":
                long battleId = Int(f["battle_id"]);
                if (u == null) return Fail(NoUser, "no such user");
                if (!battles.TryGetValue(battleId, out int owner) || owner != u.id) return Fail(NotFound, "no such battle");
                battles.Remove(battleId);
                if (route.EndsWith("lose")) return Ok(d);
                u.coin += 100;
                u.exp += 100;
                int mapId = Int(f["map_id"]);
                if (!u.passed.Contains(mapId)) u.passed.Add(mapId);
                JsonData rows = Arr(Enumerable.Empty<JsonData>());
                JsonData rewards = JsonMapper.ToObject(f["rewards"] ?? "[]");
                for (int i = 0; i < rewards.Count; i++)
                    rows.Add(RowJson(AddItem(u, Int(rewards[i]["type"].ToString()), rewards[i]["id"].ToString(), 3)));
                d["coin"] = u.coin;
                d["exp"] = u.exp;
                d["items"] = rows;
                return Ok(d);
            case "item/index/sell":
                if (u == null) return Fail(NoUser, "no such user");
                Row sold = u.items.Find(r => r.id == Int(f["item_id"]));
                if (sold == null) return Fail(NotFound, "no such item");
                string priceKey = sold.type == Jewel ? "jewel" + (jewelLevels.TryGetValue(sold.item_id, out string level) ? level : f["level"]) : sold.type == Card ? "card" : "fragment";
                Price.TryGetValue(priceKey, out int price);
                sold.num--;
                u.coin += price;
                u.items.RemoveAll(r => r.num <= 0);
                d["coin"] = u.coin;
                d["item"] = RowJson(sold);
                return Ok(d);
            case "item/index/compose":
                if (u == null) return Fail(NoUser, "no such user");
                Row frag = u.items.Find(r => r.id == Int(f["item_id"]) && r.type == Fragment);
                if (frag == null) return Fail(NotFound, "no such fragment");
                if (frag.num < ComposeNum || u.coin < ComposePrice) return Fail(NotEnough, "not enough fragments or coin");
                frag.num -= ComposeNum;
                u.coin -= ComposePrice;
                u.items.RemoveAll(r => r.num <= 0);
                d["coin"] = u.coin;
                d["fragment"] = RowJson(frag);
                d["card"] = RowJson(AddItem(u, Card, frag.item_id, 1));
                return Ok(d);
            case "shop/index/buy_jewel":
                if (u == null) return Fail(NoUser, "no such user");
                string type = f["type"] ?? "";
                if (!JewelCost.TryGetValue(type, out int cost)) return Fail(Refused, "no such offer");
                bool free = type == "diamond1" && DateTime.Parse(u.dia1_time) <= DateTime.Now;
                if (free) cost = 0;
                if ((type.StartsWith("coin") ? u.coin : u.diamond) < cost) return Fail(NotEnough, "not enough " + (type.StartsWith("coin") ? "coin" : "diamond"));
                if (type.StartsWith("coin")) u.coin -= cost; else u.diamond -= cost;
                if (free) u.dia1_time = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
                if (type == "coin1") u.coin1++; else if (type == "coin5") u.coin5++; else if (type == "diamond1") u.diamond1++; else u.diamond5++;
                JsonData bought = Arr(Enumerable.Empty<JsonData>());
                JsonData jewels = JsonMapper.ToObject(f["items"] ?? "[]");
                for (int i = 0; i < jewels.Count; i++) bought.Add(RowJson(AddItem(u, Jewel, jewels[i].ToString(), 1)));
                d["user"] = Obj();
                d["user"]["coin"] = u.coin;
                d["user"]["diamond"] = u.diamond;
                d["jewel"] = JewelJson(u);
                d["items"] = bought;
                return Ok(d);
            case "clan/index/info":
                if (!world.clans.TryGetValue(f["id"] ?? "", out string clanName)) return Fail(NotFound, "no such clan");
                d["clan"] = ClanJson(f["id"], clanName);
                return Ok(d);
            case "clan/index/find":
                string clanKey = HttpUtility.UrlDecode(f["key"] ?? "");
                d["clans"] = Arr(world.clans.Where(c => c.Key == clanKey || (clanKey != "" && c.Value.Contains(clanKey))).Select(c => ClanJson(c.Key, c.Value)));
                return Ok(d);
            case "clan/index/leave":
                if (u == null) return Fail(NoUser, "no such user");
                if (u.clan_id == 0 || u.clan_id != Int(f["clan_id"])) return Fail(NotFound, "not in that clan");
                u.clan_id = 0;
                d["user"] = UserJson(u);
                return Ok(d);
            case "equip/index/inventory":
                d["equips"] = Arr(world.equip.Select(e => EquipJson(e.Key)));
                return Ok(d);
            case "equip/index/upgrade":
                string equipId = f["id"] ?? "";
                if (!world.equip.ContainsKey(equipId)) return Fail(NotFound, "no such equipment");
                if (world.equip[equipId] >= EquipMax) return Fail(Refused, "at the top level");
                world.equip[equipId]++;
                d["equip"] = EquipJson(equipId);
                return Ok(d);
        }
        return Fail(Refused, "unknown request " + route);
    }

    static User NewUser(int id)
    {
        User u = new User { id = id > 0 ? id : world.users.Select(x => x.id).DefaultIfEmpty(10000).Max() + 1 };
        u.nick = "witch" + u.id;
        u.witch_id = seedWitch;
        u.coin = 1000;
        u.diamond = 50;
        u.physical = PhysicalMax;
        u.clan_id = 1;
        u.dia1_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        world.users.Add(u);
        int[] fragments = { ComposeNum, 4, 2 };
        for (int i = 0; i < seedCards.Count; i++) AddItem(u, Fragment, seedCards[i], fragments[i]);
        foreach (string jewel in seedJewels) AddItem(u, Jewel, jewel, 1);
        Console.WriteLine("GameServer: new user " + u.id);
        return u;
    }

    // one row per (type, item_id), as the game's ItemManager keeps them
    static Row AddItem(User u, int type, string itemId, int num)
    {
        Row row = u.items.Find(r => r.type == type && r.item_id == itemId);
        if (row == null)
        {
            row = new Row { id = world.nextItem++, type = type, item_id = itemId };
            u.items.Add(row);
        }
        row.num += num;
        return new Row { id = row.id, type = row.type, item_id = row.item_id, num = row.num };
    }

    static User Find(int id) { return world.users.Find(x => x.id == id); }

    static int Int(string s) { int.TryParse(s, out int v); return v; }

    static JsonData Obj() { return JsonMapper.ToObject("{}"); }

    static JsonData Arr(IEnumerable<JsonData> items)
    {
        JsonData a = JsonMapper.ToObject("[]");
        foreach (JsonData i in items) a.Add(i);
        return a;
    }

    static JsonData Ok(JsonData d) { return Reply(0, d); }

    static JsonData Fail(int code, string msg)
    {
        JsonData d = Obj();
        d["msg"] = msg;
        return Reply(code, d);
    }

    static JsonData Reply(int code, JsonData d)
    {
        JsonData r = Obj();
        r["c"] = code;
        r["d"] = d;
        return r;
    }

    static JsonData RowJson(Row r) { return JsonMapper.ToObject(JsonMapper.ToJson(r)); }

    static JsonData UserJson(User u)
    {
        JsonData j = Obj();
        j["id"] = u.id;
        j["nick"] = u.nick;
        j["witch_id"] = u.witch_id;
        j["coin"] = u.coin;
        j["diamond"] = u.diamond;
        j["exp"] = u.exp;
        j["physical"] = u.physical;
        j["clan_id"] = u.clan_id;
        return j;
    }

    static JsonData JewelJson(User u)
    {
        JsonData j = Obj();
        j["coin1"] = u.coin1;
        j["coin5"] = u.coin5;
        j["diamond1"] = u.diamond1;
        j["diamond5"] = u.diamond5;
        j["dia1_time"] = u.dia1_time;
        return j;
    }

    static JsonData ClanJson(string id, string name)
    {
        JsonData j = Obj();
        j["id"] = Int(id);
        j["name"] = name;
        j["members"] = Arr(world.users.Where(x => x.clan_id == Int(id)).Select(UserJson));
        return j;
    }

    static JsonData EquipJson(string id)
    {
        JsonData j = Obj();
        j["id"] = Int(id);
        j["level"] = world.equip[id];
        return j;
    }
}
