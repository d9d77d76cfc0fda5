using System;
using System.IO;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (singletons, the Gate, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A job test: the stand-in servers in-process on free ports, the game through the host's scenes,
/// prefabs, frame loop and typed commands, as a player runs it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameServer Server;
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <param name="data">the servers' data file (data.json when null)</param>
    protected GameTest(string data = null)
    {
        Server = GameServer.Start(data ?? GameServer.DefaultData, 0, 0);
        Setup();
    }

    protected void Setup()
    {
        Host.Setup("127.0.0.1:" + Server.HttpPort, "127.0.0.1:" + Server.TcpPort, Prefs);
    }

    /// <summary>Restarts the stand-in servers on a copy of their data file changed by edit.</summary>
    protected void UseData(Func<string, string> edit)
    {
        Server.Stop();
        string file = Prefs + ".data.json";
        File.WriteAllText(file, edit(File.ReadAllText(GameServer.DefaultData)));
        Server = GameServer.Start(file, 0, 0);
        File.Delete(file);
        Setup();
    }

    public void Dispose()
    {
        Player.Reset();
        Server.Stop();
        File.Delete(Prefs);
    }

    /// <summary>Runs frames until the condition holds; false after the given seconds.</summary>
    protected static bool Until(Func<bool> done, double seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            Host.Frame();
        }
        return true;
    }

    /// <summary>Typed commands; each must find its object.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            string output = Host.Run(command);
            Assert.False(output.StartsWith("no active object") || output.StartsWith("error"), command + ": " + output);
        }
    }

    /// <summary>Another player on a bare realtime client, logged in (in the hall); its events wait for ProcessEvents.</summary>
    protected SmartFox Visitor(string user)
    {
        var sfs = new SmartFox();
        var token = new SFSObject();
        lock (Server.Store.Lock) token.PutUtfString("accessToken", Server.Store.Issue(Server.Store.Find(user)));
        bool joined = false;
        sfs.AddEventListener(SFSEvent.CONNECTION, e => sfs.Send(new LoginRequest(user, "", "", token)));
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, e => joined = true);
        sfs.Connect("127.0.0.1", Server.TcpPort);
        Assert.True(Until(() => { sfs.ProcessEvents(); return joined; }), user + " did not log in");
        return sfs;
    }

    protected static string Show(string path = "") => Host.Show(path);

    /// <summary>Runs the steps while the stand-in servers hold their replies.</summary>
    protected void Stalled(Action steps)
    {
        lock (Server.Store.Lock) steps();
    }

    /// <summary>Starts the game and logs in through the login screen until the hall shows.</summary>
    protected static void LogIn(string user = "alice", string password = "123456")
    {
        Host.Start();
        Do("type LoginView/panel_login/txtUserName " + user, "type LoginView/panel_login/txtPassword " + password,
            "click LoginView/panel_login/btnLogin");
        Shows("txtName \"" + user + "\"", "HallView/userInfo");
    }

    /// <summary>Waits until the screen under the path shows the text.</summary>
    protected static void Shows(string text, string path = "", double seconds = 10)
    {
        Assert.True(Until(() => Show(path).Contains(text), seconds), "no \"" + text + "\" in:\n" + Show(path));
    }
}
