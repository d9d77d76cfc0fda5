using UnityEngine;
using Xunit;

public class WaitingTests : GameTest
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
}
