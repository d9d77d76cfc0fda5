// Stand-in for the platform's realtime (SmartFoxServer 2X) server: JSON lines over TCP in the format of
// Sfs2X.Core.Wire; token login, rooms, chat relay, the extension commands the client sends, pushes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

public class Session
{
    public int Id;
    public User User;
    public Room Game;   // the room besides the hall and the Tai Xiu room it is in (lobby or game room), or null
    public readonly BlockingCollection<string> Out = new BlockingCollection<string>();
    int queued, written;
    public void Send(JObject m)
    {
        try { Out.Add(Wire.Line(m)); Interlocked.Increment(ref queued); } catch (InvalidOperationException) { }   // closed connection
    }
    public void Wrote() { Interlocked.Increment(ref written); }
    /// <summary>Waits (1 s at most) until what was sent so far is written to the socket.</summary>
    public void Flush() { SpinWait.SpinUntil(() => Volatile.Read(ref written) >= Volatile.Read(ref queued), 1000); }
}

public class Room
{
    public int Id, GameId, MaxPlayers;
    public string Name, Pass = string.Empty;
    public long Bet;
    public bool Fixed;   // hall, lobbies and the Tai Xiu room stay when empty
    public readonly List<Session> Users = new List<Session>();
    public bool IsGame { get { return !Fixed; } }
}

public class Realtime
{
    readonly Store s;
    readonly string imgBase;
    readonly List<TcpListener> listeners = new List<TcpListener>();
    readonly List<Session> sessions = new List<Session>();
    readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
    readonly Dictionary<int, Room> lobbies = new Dictionary<int, Room>();
    readonly Timer running;
    readonly TaiXiu taiXiu;
    int nextRoom, nextSession, nextMessage;
    public readonly Room Hall, TaiXiuRoom;
    public readonly int Port, Port2;

    public Realtime(Store store, string host, int port, int port2, string imageBase)
    {
        s = store;
        imgBase = imageBase;
        Hall = NewRoom("Hall", 0, 0, 0, true);
        foreach (JsonNode g in s.Arr("games"))
            lobbies[(int)g["id"]] = NewRoom("Lobby " + Store.Str(g, "name"), (int)g["id"], 0, 0, true);
        TaiXiuRoom = NewRoom("TaiXiu", 7, 0, 0, true);
        Port = Listen(host, port);
        Port2 = Listen(host, port2 < 0 ? (port == 0 ? 0 : port + 1) : port2);
        s.BalanceChanged += u =>
        {
            SFSObject p = new SFSObject();
            p.PutLong("money", u.Money);
            p.PutLong("xu", u.Xu);
            // On the wire before the web reply that made the change, and a moment for the client's reader thread to
            // take it off the wire, so the client has applied it when that reply comes.
            foreach (Session x in sessions.Where(x => x.User == u)) { Push(x, 41, p); x.Flush(); Thread.Sleep(50); }
        };
        taiXiu = new TaiXiu(this, s, TaiXiuRoom);
        int every = (int)s.Data["runningMessageSeconds"] * 1000;
        running = new Timer(_ => RunningMessage(), null, every, every);
    }

    public void Stop()
    {
        running.Dispose();
        taiXiu.Stop();
        foreach (TcpListener l in listeners) l.Stop();
        lock (s.Lock) foreach (Session x in sessions) x.Out.CompleteAdding();
    }

    int Listen(string host, int port)
    {
        TcpListener l = new TcpListener(IPAddress.Parse(host == "localhost" ? "127.0.0.1" : host), port);
        l.Start();
        listeners.Add(l);
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient c;
                try { c = await l.AcceptTcpClientAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Serve(c));
            }
        });
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    void Serve(TcpClient tcp)
    {
        Session x;
        lock (s.Lock) sessions.Add(x = new Session { Id = ++nextSession });
        NetworkStream stream = tcp.GetStream();
        StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        Task.Run(() => { try { foreach (string line in x.Out.GetConsumingEnumerable()) { w.WriteLine(line); x.Wrote(); } } catch (Exception) { } tcp.Close(); });
        try
        {
            StreamReader r = new StreamReader(stream, new UTF8Encoding(false));
            string line;
            while ((line = r.ReadLine()) != null)
            {
                try
                {
                    JObject m = Wire.Parse(line);
                    lock (s.Lock) Handle(x, m);
                }
                catch (Exception e) when (!(e is IOException)) { Console.WriteLine("TCP " + Who(x) + " error: " + e.Message); }
            }
        }
        catch (Exception) { }   // connection closed
        lock (s.Lock)
        {
            Console.WriteLine("TCP " + Who(x) + " disconnected");
            foreach (Room room in rooms.Values.Where(room => room.Users.Contains(x)).ToList()) Leave(x, room);
            sessions.Remove(x);
            x.Out.CompleteAdding();
        }
    }

    static string Who(Session x) { return x.User == null ? "#" + x.Id : x.User.Name; }

    void Handle(Session x, JObject m)
    {
        string t = (string)m["t"];
        if (t == "ext")
        {
            SFSObject p = Wire.FromToken(m["params"]);
            Console.WriteLine("TCP " + Who(x) + " ext cmd=" + m["cmd"] + " command=" + p.GetValue("command") + " params=" + Wire.ToJson(p));
            if (x.User == null) return;
            if ((string)m["cmd"] == "TaiXiu") taiXiu.Handle(x, p);
            else Extension(x, (string)m["cmd"], p);
            return;
        }
        Console.WriteLine("TCP " + Who(x) + " " + t + " " + (t == "login" ? m["user"] + " params=" + Wire.ToJson(Wire.FromToken(m["params"])) : m.ToString(Newtonsoft.Json.Formatting.None)));
        if (t == "login")
        {
            User u = s.Auth((string)m["user"], Wire.FromToken(m["params"]).GetUtfString("accessToken"));
            if (u == null)
            {
                x.Send(new JObject { ["t"] = "loginError", ["msg"] = "Phiên đăng nhập không hợp lệ. Vui lòng đăng nhập lại!" });
                return;
            }
            x.User = u;
            x.Send(new JObject { ["t"] = "login", ["id"] = u.Id, ["name"] = u.Name });
            Join(x, Hall);
            return;
        }
        if (x.User == null) return;
        Room room;
        switch (t)
        {
            case "join":
                JToken id = m["room"];
                room = id.Type == JTokenType.Integer ? Get((int)id) : rooms.Values.FirstOrDefault(rm => rm.Name == (string)id);
                string error = room != null && room.Users.Contains(x) ? "Bạn đã ở trong phòng này!" : CanJoin(room, (string)m["pass"]);
                if (error != null) x.Send(new JObject { ["t"] = "joinError", ["msg"] = error });
                else Join(x, room);
                break;
            case "leave":
                room = Get((int)m["room"]) ?? x.Game;
                if (room != null && room.Users.Contains(x)) Leave(x, room);
                break;
            case "pubmsg":
                room = Get((int)m["room"]);
                if (room == null || room == TaiXiuRoom) room = x.Game ?? Hall;   // Tai Xiu has no chat: the last joined room may be it
                if (!room.Users.Contains(x)) return;
                JObject msg = new JObject { ["t"] = "pubmsg", ["room"] = room.Id, ["sender"] = Ref(x), ["msg"] = m["msg"] };
                foreach (Session o in room.Users) o.Send(msg);
                break;
        }
    }

    Room Get(int id) { Room r; return rooms.TryGetValue(id, out r) ? r : null; }

    Room NewRoom(string name, int gameId, long bet, int max, bool isFixed = false)
    {
        Room r = new Room { Id = ++nextRoom, Name = name, GameId = gameId, Bet = bet, MaxPlayers = max, Fixed = isFixed };
        rooms[r.Id] = r;
        return r;
    }

    static JObject Ref(Session x) { return new JObject { ["id"] = x.User.Id, ["name"] = x.User.Name }; }

    static string CanJoin(Room room, string pass)
    {
        if (room == null) return "Phòng không tồn tại!";
        if (room.Pass.Length > 0 && room.Pass != pass) return "Sai mật khẩu phòng!";
        if (room.MaxPlayers > 0 && room.Users.Count >= room.MaxPlayers) return "Phòng đã đầy!";
        return null;
    }

    /// <summary>Joins the room; joining a room other than the hall or Tai Xiu leaves the previous one.</summary>
    void Join(Session x, Room room)
    {
        if (room.Users.Contains(x)) return;
        if (room != Hall && room != TaiXiuRoom)
        {
            if (x.Game != null && x.Game.Users.Contains(x)) Leave(x, x.Game);
            x.Game = room;
        }
        foreach (Session o in room.Users) o.Send(new JObject { ["t"] = "userEnter", ["room"] = room.Id, ["user"] = Ref(x) });
        room.Users.Add(x);
        x.Send(new JObject { ["t"] = "join", ["room"] = new JObject { ["id"] = room.Id, ["name"] = room.Name,
            ["users"] = new JArray(room.Users.Select(Ref)) } });
        Console.WriteLine("TCP " + Who(x) + " joined room " + room.Id + " " + room.Name);
    }

    void Leave(Session x, Room room)
    {
        JObject exit = new JObject { ["t"] = "userExit", ["room"] = room.Id, ["user"] = Ref(x) };
        foreach (Session o in room.Users) o.Send(exit);
        room.Users.Remove(x);
        if (x.Game == room) x.Game = null;
        if (room.IsGame && room.Users.Count == 0) rooms.Remove(room.Id);
    }

    public void Reply(Session x, string cmd, int command, SFSObject p)
    {
        p.PutByte("command", (byte)command);
        x.Send(new JObject { ["t"] = "ext", ["cmd"] = cmd, ["params"] = Wire.ToToken(p), ["room"] = -1 });
    }

    public void Push(Session x, int command, SFSObject p) { Reply(x, "push", command, p); }

    static SFSObject Result(bool ok, string msg = null)
    {
        SFSObject p = new SFSObject();
        p.PutBool("success", ok);
        if (msg != null) p.PutUtfString("msg", msg);
        return p;
    }

    SFSObject Joined(Session x, Room room)
    {
        Join(x, room);
        return Result(true);
    }

    JsonNode Game(int id) { return s.Arr("games").FirstOrDefault(g => (int)g["id"] == id); }

    long FirstBet(int gameId) { JsonNode g = Game(gameId); return g == null ? 0 : (long)g["bets"][0]; }

    int MaxOf(int gameId) { JsonNode g = Game(gameId); return g == null ? 4 : (int)g["maxPlayers"].AsArray().Last(); }

    Room Create(int gameId, string name, string pass, long bet, int max)
    {
        Room r = NewRoom(string.Empty, gameId, bet, max);
        r.Name = string.IsNullOrEmpty(name) ? "Phòng " + r.Id : name;
        r.Pass = pass ?? string.Empty;
        return r;
    }

    /// <summary>A passwordless, not full room of the game (and bet, when given), or a new one.</summary>
    Room Find(int gameId, long bet)
    {
        return rooms.Values.Where(r => r.IsGame && r.GameId == gameId && r.Pass.Length == 0 && r.Users.Count < r.MaxPlayers
            && (bet <= 0 || r.Bet == bet)).OrderByDescending(r => r.Users.Count).FirstOrDefault()
            ?? Create(gameId, null, null, bet > 0 ? bet : FirstBet(gameId), MaxOf(gameId));
    }

    static int Number(SFSObject p, string key) { object v = p.GetValue(key); return v == null ? -1 : Convert.ToInt32(v); }

    void Extension(Session x, string cmd, SFSObject p)
    {
        int command = Number(p, "command"), gameId = Number(p, "gameId");
        SFSObject r = new SFSObject(), cfg = p.GetValue("gameConfigs") as SFSObject ?? new SFSObject();
        switch (command)
        {
            case 1:
                SFSArray list = new SFSArray();
                foreach (JsonNode g in s.Arr("games"))
                {
                    SFSObject o = new SFSObject();
                    o.PutInt("id", lobbies[(int)g["id"]].Id);
                    o.PutInt("gameId", (int)g["id"]);
                    o.PutUtfString("name", Store.Str(g, "name"));
                    o.PutUtfString("logo", imgBase + Store.Str(g, "logo"));
                    list.AddSFSObject(o);
                }
                r.PutSFSArray("rooms", list);
                r.PutUtfString("features", Store.Str(s.Data, "features").Replace(" ", string.Empty));
                SFSObject contact = new SFSObject();
                foreach (string k in new[] { "address", "email", "mobile" }) contact.PutUtfString(k, Store.Str(s.Data["contact"], k));
                r.PutSFSObject("contact", contact);
                break;
            case 18:
                SFSArray games = new SFSArray();
                foreach (JsonNode g in s.Arr("miniGames"))
                {
                    SFSObject o = new SFSObject();
                    o.PutInt("gameId", (int)g["gameId"]);
                    o.PutUtfString("name", Store.Str(g, "name"));
                    o.PutBool("isDaemonRoom", (bool)g["isDaemonRoom"]);
                    games.AddSFSObject(o);
                }
                r.PutSFSArray("games", games);
                break;
            case 2:
                r = Joined(x, TaiXiuRoom);
                Reply(x, cmd, command, r);
                taiXiu.Welcome(x);
                return;
            case 10:
                JsonNode game = Game(gameId);
                if (game == null) { r = Result(false, "Trò chơi không tồn tại!"); break; }
                r.PutInt("gameId", gameId);
                r.PutLongArray("bets", game["bets"].AsArray().Select(b => (long)b).ToArray());
                r.PutIntArray("maxPlayers", game["maxPlayers"].AsArray().Select(b => (int)b).ToArray());
                SFSArray roomList = new SFSArray();
                foreach (Room room in rooms.Values.Where(rm => rm.IsGame && rm.GameId == gameId))
                {
                    SFSObject o = new SFSObject();
                    o.PutInt("id", room.Id);
                    o.PutUtfString("name", room.Name);
                    o.PutInt("gameId", room.GameId);
                    o.PutLong("bet", room.Bet);
                    o.PutInt("players", room.Users.Count);
                    o.PutInt("maxPlayers", room.MaxPlayers);
                    roomList.AddSFSObject(o);
                }
                r.PutSFSArray("rooms", roomList);
                break;
            case 21:
                long bet = cfg.GetValue("betting") is long b1 ? b1 : FirstBet(gameId);
                int max = cfg.GetValue("maxPlayers") is int m1 ? m1 : MaxOf(gameId);
                r = Joined(x, Create(gameId, p.GetUtfString("name"), p.GetUtfString("pass"), bet, max));
                break;
            case 11:
                r = Game(gameId) == null ? Result(false, "Trò chơi không tồn tại!") : Joined(x, Find(gameId, 0));
                break;
            case 37:
                r = Game(gameId) == null ? Result(false, "Trò chơi không tồn tại!")
                    : Joined(x, Find(gameId, cfg.GetValue("betting") is long b2 ? b2 : 0));
                break;
            case 31:
                Room target = Get(Number(p, "roomId"));
                string error = CanJoin(target, p.GetUtfString("pass"));
                r = error != null ? Result(false, error) : Joined(x, target);
                break;
            case 12:
                SFSArray users = new SFSArray();
                foreach (Session o in sessions.Where(o => o.User != null && o.User != x.User && (o.Game == null || !o.Game.IsGame))
                    .GroupBy(o => o.User).Select(gr => gr.First()))
                {
                    SFSObject u = new SFSObject();
                    u.PutUtfString("userName", o.User.Name);
                    u.PutLong("money", o.User.Money);
                    u.PutUtfString("avatar", imgBase + o.User.Avatar);
                    users.AddSFSObject(u);
                }
                r.PutSFSArray("users", users);
                break;
            case 13:
                string[] invited = p.GetValue("invitedUsers") as string[] ?? new string[0];
                foreach (string name in invited)
                {
                    Console.WriteLine("TCP invitation: " + x.User.Name + " invites " + name + " to room " + Number(p, "roomId") + " of game " + gameId);
                    foreach (Session o in sessions.Where(o => o.User != null && o.User.Name == name))
                    {
                        SFSObject inv = new SFSObject();
                        inv.PutInt("roomId", Number(p, "roomId"));
                        Push(o, 13, inv);
                    }
                }
                r = Result(true);
                break;
            default:   // game actions (20) and the rest: acknowledged
                r = Result(true);
                break;
        }
        Reply(x, cmd, command, r);
    }

    void RunningMessage()
    {
        lock (s.Lock)
        {
            JsonArray list = s.Arr("runningMessages");
            if (list.Count == 0) return;
            JsonNode m = list[nextMessage++ % list.Count];
            SFSObject p = new SFSObject();
            foreach (string k in new[] { "targetId", "content", "target", "messageType", "displayType" }) p.PutUtfString(k, Store.Str(m, k));
            p.PutInt("number", (int)m["number"]);
            p.PutBool("isIngame", (bool)m["isIngame"]);
            foreach (Session x in sessions.Where(x => x.User != null)) Push(x, 40, p);
        }
    }
}
