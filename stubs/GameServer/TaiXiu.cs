// Stand-in for the platform's realtime server: the Tai Xiu mini game (ext cmd "TaiXiu"), a round loop
// of betting, the roll of three dice and the payout, for the players in the Tai Xiu room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public class TaiXiu
{
    const string Cmd = "TaiXiu";
    const byte Betting = 2, Rolling = 1, Paying = 4;
    static readonly string[] Currencies = { "IP", "XU" };

    class Bet { public User User; public byte Pot; public string Currency; public long Money; }

    readonly Realtime rt;
    readonly Store s;
    readonly Room room;
    readonly Timer timer;
    readonly int betMs, rollMs, resultMs;
    readonly long[] chipsIP, chipsXU;
    readonly List<Bet> bets = new List<Bet>();
    readonly Dictionary<string, Dictionary<string, long>> wins = new Dictionary<string, Dictionary<string, long>>();
    DateTime winsDay = DateTime.Today;
    byte state;
    bool stopped;
    DateTime stateEnd;
    byte[] dices = { 0, 0, 0 };
    long roundId;

    public TaiXiu(Realtime realtime, Store store, Room taiXiuRoom)
    {
        rt = realtime;
        s = store;
        room = taiXiuRoom;
        JsonNode d = s.Data["taiXiu"];
        betMs = (int)((double)d["betSeconds"] * 1000);
        rollMs = (int)((double)d["rollSeconds"] * 1000);
        resultMs = (int)((double)d["resultSeconds"] * 1000);
        chipsIP = d["IP"].AsArray().Select(v => (long)v).ToArray();
        chipsXU = d["XU"].AsArray().Select(v => (long)v).ToArray();
        foreach (string c in Currencies) wins[c] = new Dictionary<string, long>();
        timer = new Timer(_ =>
        {
            lock (s.Lock)
                try { if (!stopped) Next(); } catch (Exception e) { Console.WriteLine("TaiXiu error: " + e); }
        });
        lock (s.Lock) Enter(Paying, 0);
    }

    public void Stop()
    {
        lock (s.Lock)
        {
            stopped = true;
            timer.Dispose();
        }
    }

    static SFSObject Action(byte action)
    {
        SFSObject p = new SFSObject();
        p.PutByte("action", action);
        return p;
    }

    void Send(Session x, SFSObject p) { x.Send(new Newtonsoft.Json.Linq.JObject { ["t"] = "ext", ["cmd"] = Cmd,
        ["params"] = Sfs2X.Core.Wire.ToToken(Command(p)), ["room"] = room.Id }); }

    static SFSObject Command(SFSObject p) { p.PutByte("command", 20); return p; }

    void ToRoom(SFSObject p) { foreach (Session x in room.Users) Send(x, p); }

    void Enter(byte next, int ms)
    {
        state = next;
        stateEnd = DateTime.Now.AddMilliseconds(ms);
        timer.Change(ms, Timeout.Infinite);
    }

    SFSObject State()
    {
        SFSObject p = Action(3);
        p.PutByte("gameState", state);
        p.PutLong("time", Math.Max(0, (long)(stateEnd - DateTime.Now).TotalMilliseconds));
        p.PutByteArray("dices", new ByteArray(dices));
        return p;
    }

    SFSObject Pots()
    {
        SFSArray pots = new SFSArray();
        foreach (string c in Currencies)
            for (byte pot = 0; pot < 2; pot++)
            {
                IEnumerable<Bet> on = bets.Where(b => b.Currency == c && b.Pot == pot);
                SFSObject o = new SFSObject();
                o.PutByte("pot", pot);
                o.PutUtfString("currency", c);
                o.PutLong("money", on.Sum(b => b.Money));
                o.PutInt("size", on.Select(b => b.User).Distinct().Count());
                pots.AddSFSObject(o);
            }
        SFSObject p = Action(2);
        p.PutSFSArray("pots", pots);
        return p;
    }

    /// <summary>Moves the round on when the current state's time is up.</summary>
    void Next()
    {
        if (state == Betting)
        {
            dices = Enumerable.Range(0, 3).Select(i => (byte)RandomNumberGenerator.GetInt32(6)).ToArray();
            Enter(Rolling, rollMs);
            ToRoom(State());
        }
        else if (state == Rolling)
        {
            Finish();
            Enter(Paying, resultMs);
            ToRoom(State());
        }
        else
        {
            roundId++;
            Enter(Betting, betMs);
            ToRoom(State());
            ToRoom(Pots());
        }
    }

    void Finish()
    {
        int total = dices.Sum(d => d + 1);
        byte win = (byte)(total >= 11 ? 0 : 1);
        if (winsDay != DateTime.Today) { foreach (string c in Currencies) wins[c].Clear(); winsDay = DateTime.Today; }
        Dictionary<User, SFSObject> results = new Dictionary<User, SFSObject>();
        List<Bet> payouts = new List<Bet>();
        string line = "TaiXiu round " + roundId + ": " + string.Join(",", dices.Select(d => d + 1)) + " = " + total + " " + (win == 0 ? "Tai" : "Xiu");
        foreach (var g in bets.GroupBy(b => new { b.User, b.Currency }))
        {
            long staked = g.Sum(b => b.Money), back = 2 * g.Where(b => b.Pot == win).Sum(b => b.Money);
            if (back > 0) payouts.Add(new Bet { User = g.Key.User, Currency = g.Key.Currency, Money = back });
            long net = back - staked;
            Dictionary<string, long> w = wins[g.Key.Currency];
            long sofar;
            w.TryGetValue(g.Key.User.Name, out sofar);
            w[g.Key.User.Name] = sofar + net;
            SFSObject one = new SFSObject();
            one.PutUtfString("userName", g.Key.User.Name);
            one.PutLong("moneyExchange", net);
            if (!results.ContainsKey(g.Key.User)) results[g.Key.User] = new SFSObject();
            results[g.Key.User].PutSFSObject(g.Key.Currency, one);
            line += ", " + g.Key.User.Name + " " + (net >= 0 ? "+" : "") + net + " " + g.Key.Currency;
        }
        bets.Clear();
        foreach (Session x in room.Users)
        {
            SFSObject p = Action(4);
            p.PutByteArray("potWin", new ByteArray(new[] { win }));
            SFSObject mine;
            if (results.TryGetValue(x.User, out mine)) p.PutSFSObject("player", mine);
            Send(x, p);
        }
        // The winners are paid after the result is out: 2x their stake on the winning side.
        foreach (Bet b in payouts)
        {
            s.Pay(b.User, b.Currency == "IP" ? b.Money : 0, b.Currency == "XU" ? b.Money : 0);
            Money(b.User, b.Currency);
        }
        Console.WriteLine(line);
    }

    /// <summary>The player's new balance in that currency, for the Tai Xiu window (action 8).</summary>
    void Money(User u, string currency)
    {
        SFSObject p = Action(8);
        p.PutUtfString("userName", u.Name);
        p.PutUtfString("currency", currency);
        p.PutLong("money", currency == "IP" ? u.Money : u.Xu);
        foreach (Session x in room.Users.Where(x => x.User == u)) Send(x, p);
    }

    /// <summary>What a player who opens Tai Xiu needs: chip values, the state and the pots.</summary>
    public void Welcome(Session x)
    {
        SFSObject chips = Action(5);
        chips.PutLongArray("IP", chipsIP);
        chips.PutLongArray("XU", chipsXU);
        Send(x, chips);
        Send(x, State());
        Send(x, Pots());
    }

    SFSObject Refuse(string msg)
    {
        SFSObject p = Action(1);
        p.PutBool("success", false);
        p.PutUtfString("msg", msg);
        return p;
    }

    public void Handle(Session x, SFSObject p)
    {
        byte action = p.GetValue("action") is byte a ? a : (byte)0;
        switch (action)
        {
            case 1:
                long money = p.GetValue("money") is long m ? m : 0;
                byte pot = p.GetValue("pot") is byte pt ? pt : (byte)255;
                string currency = p.GetUtfString("currency");
                User u = x.User;
                if (!room.Users.Contains(x)) Send(x, Refuse("Bạn chưa vào phòng Tài Xỉu!"));
                else if (state != Betting) Send(x, Refuse("Chưa đến thời gian đặt cửa!"));
                else if (money <= 0 || pot > 1 || Array.IndexOf(Currencies, currency) < 0) Send(x, Refuse("Cửa đặt không hợp lệ!"));
                else if ((currency == "IP" ? u.Money : u.Xu) < money) Send(x, Refuse("Số dư " + currency + " không đủ để đặt cửa!"));
                else
                {
                    s.Pay(u, currency == "IP" ? -money : 0, currency == "XU" ? -money : 0);
                    bets.Add(new Bet { User = u, Pot = pot, Currency = currency, Money = money });
                    SFSObject ok = Action(1);
                    ok.PutBool("success", true);
                    ok.PutUtfString("userName", u.Name);
                    ok.PutLong("money", money);
                    ok.PutByte("pot", pot);
                    ok.PutUtfString("currency", currency);
                    Send(x, ok);
                    Money(u, currency);
                    ToRoom(Pots());
                }
                break;
            case 6:
                SFSObject top = Action(6);
                foreach (string c in Currencies)
                {
                    SFSArray list = new SFSArray();
                    foreach (var kv in (winsDay == DateTime.Today ? wins[c] : new Dictionary<string, long>()).Where(kv => kv.Value > 0)
                        .OrderByDescending(kv => kv.Value).Take(10))
                    {
                        SFSObject o = new SFSObject();
                        o.PutUtfString("userName", kv.Key);
                        o.PutLong("money", kv.Value);
                        list.AddSFSObject(o);
                    }
                    top.PutSFSArray(c, list);
                }
                Send(x, top);
                break;
            default:
                Send(x, State());
                break;
        }
    }
}
