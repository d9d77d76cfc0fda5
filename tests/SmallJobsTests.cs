/*
 * Covers the loading indicator with its timeout, its callback and its dialog, and the wire form of
 * game requests as printed by the server. It also covers crash reports being listed, logged and
 * removed, and layout that depends on screen width. Printed captures console output while an
 * action runs, and later tests use it to wait for side effects.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The waiting indicator, game requests, crash reports, small parts.</summary>
public class SmallJobsTests : GameTest
{
    const string NoReply = "Không có phản hồi từ máy chủ. Vui lòng kiểm tra lại đường truyền";

    [Fact]
    public void LogInWithNoReplyShowsTheIndicatorThenTheNoReplyMessage()
    {
        Host.Start();
        // Inside Stalled the server sends no reply, so the indicator's timeout decides the
        // outcome.
        Stalled(() =>
        {
            Do("type LoginView/panel_login/txtUserName alice", "type LoginView/panel_login/txtPassword 123456",
                "click LoginView/panel_login/btnLogin");
            Shows("txt \"Đang đăng nhập\"", "ui_loading");
            // Ten seconds of game time pass, enough for the indicator to give up and show the
            // no-reply message.
            Player.Tick(10);
            Shows(NoReply, "ui_dialog");
            Assert.Null(Host.Find("ui_loading"));
        });
    }

    [Fact]
    public void ClosingStopsTheTimeoutAndACallbackReplacesTheMessage()
    {
        Host.Start();
        var early = Singleton<Loading>.Instance; // as LobbyView asks before anything showed the indicator
        bool called = false;
        UIManager.Instance.showWaitting("a");
        // Closing "a" stops its timeout, so only the callback of "b" can fire.
        UIManager.Instance.closeWaitting();
        UIManager.Instance.showWaitting("b", () => called = true);
        Shows("txt \"b\"", "ui_loading");
        // Together the two ticks advance twelve seconds; Host.Frame then lets the callback run,
        // which takes the place of the no-reply dialog.
        Player.Tick(6);
        Player.Tick(6);
        Host.Frame();
        Assert.True(called);
        Assert.Null(Host.Find("ui_dialog"));
        Assert.Null(Host.Find("ui_loading"));
        // The indicator fetched before anything was shown is the same instance still in use.
        Assert.Same(early, Singleton<Loading>.Instance);
    }

    /// <summary>What the game and the in-process servers print while act runs and until the text shows.</summary>
    static string Printed(Action act, string until)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            act();
            Assert.True(Until(() => log.ToString().Contains(until)), "no \"" + until + "\" in:\n" + log);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Double quotes become single quotes so the expected strings can be written without
        // escaping.
        return log.ToString().Replace("\"", "'");
    }

    [Fact]
    public void GameRequestsReachTheServerWithTheKeysAndTypesOfTheirProperties()
    {
        LogIn();
        string got = Printed(() =>
        {
            // Arguments map to gameId 2, name, pass, betting 1000, maxPlayers 4 and gameType 1, as
            // the check below shows.
            NetworkEngine.SendExtentionRequest(new CreateRoomRequest(2, "r1", "", 1000, 4, 1));
            NetworkEngine.SendExtentionRequest(new TestModeRequest(new[] { new HandOrderCard { username = "alice", cards = "01" } }));
            NetworkEngine.SendExtentionRequest(new StatusPokerRequest(6));
        }, "\"action\":{\"t\":\"byte\",\"v\":6}");
        Assert.Contains("command=21 params={'command':{'t':'byte','v':21},'name':{'t':'utf','v':'r1'},'pass':{'t':'utf','v':''},'gameId':{'t':'int','v':2}," +
            "'gameConfigs':{'t':'obj','v':{'betting':{'t':'long','v':1000},'maxPlayers':{'t':'int','v':4},'gameType':{'t':'byte','v':1}}}}", got);
        // The username member is sent under the key userName.
        Assert.Contains("'handsOrdered':{'t':'arr','v':[{'t':'obj','v':{'userName':{'t':'utf','v':'alice'},'cards':{'t':'utf','v':'01'}}}]}", got);
        // money is sent as 0 because it was never set.
        Assert.Contains("params={'money':{'t':'long','v':0},'command':{'t':'byte','v':20},'action':{'t':'byte','v':6}}", got);
    }

    [Fact]
    public void CrashReportsAreListedLoggedAndRemoved()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), reports = Path.Combine(dir, "CrashReports");
        Directory.CreateDirectory(reports);
        File.WriteAllText(Path.Combine(reports, "a.txt"), "boom in HallView");
        // The game looks for crash reports under this path; finally resets it and removes the
        // folder.
        Application.persistentDataPath = dir;
        try
        {
            LogIn();
            Shows("label: Crash: ");
            Printed(() => Do("gui Log"), "boom in HallView");
            // Remove deletes the report file, and the crash label then disappears.
            Do("gui Remove");
            Assert.Empty(Directory.GetFiles(reports));
            Assert.True(Until(() => !Show().Contains("label: Crash: ")));
        }
        finally
        {
            Application.persistentDataPath = null;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void WideScreenResizesGridsAndSmallPartsDoTheirWork()
    {
        Host.Setup("127.0.0.1:" + Server.HttpPort, "127.0.0.1:" + Server.TcpPort, Prefs, 800, 640);
        LogIn();
        Assert.Contains("gridParent [grid cell 160x200 spacing 20,20]", Show("HallView"));
        // Widening to 1280 raises the grid spacing from 20 to 30; the next Start uses the saved
        // log-in.
        Host.Setup("127.0.0.1:" + Server.HttpPort, "127.0.0.1:" + Server.TcpPort, Prefs, 1280, 640);
        Host.Start(); // the saved log-in
        Shows("gridParent [grid cell 160x200 spacing 30,20]", "HallView");
        Shows("btnRank [button]", "HallView");
        Do("click HallView/slot_btnRank/btnRank");
        Shows("lstGrid[1] [grid cell 420x60", "ui_top");
        Printed(() => Do("drop DragDrop"), "PointerEventData");
        Assert.Equal((1280, 640), (UniWebViewHelper.screenWidth, UniWebViewHelper.screenHeight));
        // The purchase manager is set up only by Start("Test"), which also requests the SMS types.
        Assert.False(SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited);
        Printed(() => Host.Start("Test"), "GET /get_sms_type");
        Assert.True(SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited);
    }
}
