using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 21-24: waiting indicator, game requests, crash reports, small parts.</summary>
public class SmallJobsTests : GameTest
{
    const string NoReply = "Không có phản hồi từ máy chủ. Vui lòng kiểm tra lại đường truyền";

    [Fact]
    public void LogInWithTheServersStoppedShowsTheIndicatorThenTheNoReplyMessage()
    {
        Server.Stop();
        Host.Start();
        Do("type LoginView/panel_login/txtUserName alice", "type LoginView/panel_login/txtPassword 123456",
            "click LoginView/panel_login/btnLogin");
        Shows("txt \"Đang đăng nhập\"", "ui_loading");
        Player.Tick(10);
        Shows(NoReply, "ui_dialog");
        Assert.Null(Host.Find("ui_loading"));
    }

    [Fact]
    public void ClosingStopsTheTimeoutAndACallbackReplacesTheMessage()
    {
        Host.Start();
        var early = Singleton<Loading>.Instance; // as LobbyView asks before anything showed the indicator
        bool called = false;
        UIManager.Instance.showWaitting("a");
        UIManager.Instance.closeWaitting();
        UIManager.Instance.showWaitting("b", () => called = true);
        Shows("txt \"b\"", "ui_loading");
        Player.Tick(6);
        Player.Tick(6);
        Host.Frame();
        Assert.True(called);
        Assert.Null(Host.Find("ui_dialog"));
        Assert.Null(Host.Find("ui_loading"));
        Assert.Same(early, Singleton<Loading>.Instance);
    }

    [Fact]
    public void GameRequestsReachTheServerWithTheKeysAndTypesOfTheirProperties()
    {
        LogIn();
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            NetworkEngine.SendExtentionRequest(new CreateRoomRequest(2, "r1", "", 1000, 4, 1));
            NetworkEngine.SendExtentionRequest(new TestModeRequest(new[] { new HandOrderCard { username = "alice", cards = "01" } }));
            NetworkEngine.SendExtentionRequest(new StatusPokerRequest(6));
            Assert.True(Until(() => log.ToString().Contains("\"action\":{\"t\":\"byte\",\"v\":6}")));
        }
        finally
        {
            Console.SetOut(console);
        }
        string got = log.ToString().Replace("\"", "'");
        Assert.Contains("command=21 params={'command':{'t':'byte','v':21},'name':{'t':'utf','v':'r1'},'pass':{'t':'utf','v':''},'gameId':{'t':'int','v':2}," +
            "'gameConfigs':{'t':'obj','v':{'betting':{'t':'long','v':1000},'maxPlayers':{'t':'int','v':4},'gameType':{'t':'byte','v':1}}}}", got);
        Assert.Contains("'handsOrdered':{'t':'arr','v':[{'t':'obj','v':{'userName':{'t':'utf','v':'alice'},'cards':{'t':'utf','v':'01'}}}]}", got);
        Assert.Contains("params={'money':{'t':'long','v':0},'command':{'t':'byte','v':20},'action':{'t':'byte','v':6}}", got);
    }
}
