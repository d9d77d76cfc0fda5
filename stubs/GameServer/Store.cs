// Stand-in for the platform's servers: the state they share (users, balances, tokens, mail, friends),
// kept in memory, and the content read from the JSON data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

public class User
{
    public int Id;
    public string Name, Password, DisplayName, Email, Mobile, Avatar, MobileActiveTime = string.Empty;
    public bool EmailActive;
    public long Money, Xu;
    public int Level, Exp, WeekExp, Vip;
    public List<string> Friends = new List<string>(), Requests = new List<string>();
    public List<JsonObject> Exchanges = new List<JsonObject>();
    public HashSet<string> UsedCodes = new HashSet<string>();
}

public class Letter
{
    public long Id;
    public string From, To, Subject, Content, Time;
    public bool Delivered;
}

public class Store
{
    public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
    public readonly object Lock = new object();
    public readonly JsonObject Data;
    public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
    public readonly List<Letter> Mail = new List<Letter>();
    public readonly HashSet<string> UsedCards = new HashSet<string>();
    public readonly List<string> Feedback = new List<string>();
    readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    readonly Dictionary<string, string> socials = new Dictionary<string, string>();
    // Letter ids start from the run's start time, so a letter cached by the client never shares an id
    // with one of a later run.
    long nextLetterId = DateTimeOffset.UtcNow.ToUnixTimeSeconds() * 1000;

    /// <summary>Raised (inside Lock) when a user's money or xu changed.</summary>
    public event Action<User> BalanceChanged;

    public Store(string path)
    {
        Data = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        foreach (JsonObject u in Arr("users"))
        {
            User user = Add(Str(u, "username"), Str(u, "password"), Str(u, "email"), (long)u["money"], (long)u["xu"]);
            user.DisplayName = Str(u, "displayName");
            user.Mobile = Str(u, "mobile");
            user.Avatar = Str(u, "avatar");
            user.Level = (int)u["level"];
            user.Exp = (int)u["exp"];
            user.WeekExp = (int)u["weekExp"];
            user.Vip = (int)u["vip"];
            user.EmailActive = u["emailActive"] != null && (bool)u["emailActive"];
            user.MobileActiveTime = Str(u, "mobileActiveTime");
            user.Friends.AddRange(u["friends"].AsArray().Select(x => (string)x));
            user.Requests.AddRange(u["requests"].AsArray().Select(x => (string)x));
        }
        foreach (JsonObject m in Arr("mail"))
            Send(Str(m, "from"), Str(m, "to"), Str(m, "subject"), Str(m, "content"), Str(m, "created_time"));
    }

    public JsonArray Arr(string key) { return Data[key].AsArray(); }

    public static string Str(JsonNode o, string key) { return o[key] == null ? string.Empty : o[key].ToString(); }

    public static string Now() { return DateTime.Now.ToString(TimeFormat); }

    public User Find(string name)
    {
        User u;
        return name != null && Users.TryGetValue(name, out u) ? u : null;
    }

    public User Add(string name, string password, string email, long money, long xu)
    {
        User u = new User { Id = Users.Count + 1, Name = name, Password = password, Email = email, DisplayName = name,
            Mobile = string.Empty, Avatar = "avatar_" + (Users.Count % 3 + 1) + ".png", Money = money, Xu = xu, Level = 1 };
        Users[name] = u;
        return u;
    }

    /// <summary>Issues a new access token for the user.</summary>
    public string Issue(User u)
    {
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        tokens[token] = u.Name;
        return token;
    }

    /// <summary>The user the token was issued to (and, when a name is given, only if it is that user).</summary>
    public User Auth(string name, string token)
    {
        string owner;
        if (token == null || !tokens.TryGetValue(token, out owner)) return null;
        return string.IsNullOrEmpty(name) || name == owner ? Find(owner) : null;
    }

    /// <summary>The user of a social account (one per social access token), made on first use.</summary>
    public User Social(string network, string token)
    {
        string key = network + ":" + token, name;
        if (socials.TryGetValue(key, out name)) return Find(name);
        name = (network.Length >= 2 ? network.Substring(0, 2).ToLowerInvariant() : "sc") + "_"
            + Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(token))).Substring(0, 8).ToLowerInvariant();
        User u = Find(name) ?? Add(name, null, string.Empty, (long)Data["newUser"]["money"], (long)Data["newUser"]["xu"]);
        socials[key] = name;
        return u;
    }

    public Letter Send(string from, string to, string subject, string content, string time = null)
    {
        Letter l = new Letter { Id = ++nextLetterId, From = from, To = to, Subject = subject, Content = content, Time = time ?? Now() };
        Mail.Add(l);
        return l;
    }

    /// <summary>Adds to the user's balances (negative to take) and tells the listeners.</summary>
    public void Pay(User u, long money, long xu)
    {
        u.Money += money;
        u.Xu += xu;
        if (BalanceChanged != null) BalanceChanged(u);
    }
}
