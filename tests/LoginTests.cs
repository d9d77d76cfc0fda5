/*
 * Exercises the login screen against the in-process servers. It covers password log-in; refusals
 * when the realtime server did not issue the token or no web API answers; a saved log-in reused on
 * the next start; both registration forms; social log-in driven by a token in an environment
 * variable; push registration; and quitting with Escape. Tests restart the game by calling Setup
 * and Host.Start again with the same prefs file, so what the first start saved decides where the
 * second lands.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Fields;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    const string Panel = "LoginView/panel_register/";

    [Fact]
    public void KnownUserReachesTheHallWithItsBalance()
    {
        LogIn();
        Shows("txtMoney \"1.000.000\"", "HallView/userInfo");
    }

    [Fact]
    public void WrongPasswordUnissuedTokenAndNoWebApiAreRefused()
    {
        Host.Start();
        Do("type LoginView/panel_login/txtUserName alice", "type LoginView/panel_login/txtPassword wrong",
            "click LoginView/panel_login/btnLogin");
        Shows("content \"Tên đăng nhập hoặc mật khẩu không đúng!\"", "ui_dialog");
        // A failed log-in saves no user name.
        Assert.False(PlayerPrefs.HasKey(Cache.SAVE_USERNAME));

        // A realtime server that did not issue the web log-in's token refuses it.
        var other = GameServer.Start(GameServer.DefaultData, 0, 0);
        try
        {
            Host.Setup("127.0.0.1:" + Server.HttpPort, "127.0.0.1:" + other.TcpPort, Prefs);
            Host.Start();
            Do("type LoginView/panel_login/txtUserName alice", "type LoginView/panel_login/txtPassword 123456",
                "click LoginView/panel_login/btnLogin");
            Shows("content \"Phiên đăng nhập không hợp lệ. Vui lòng đăng nhập lại!\"", "ui_dialog");
        }
        finally { other.Stop(); }

        // No web API: log-in and registration end their waiting with the connection error.
        File.Delete(Prefs);   // no saved log-in
        // The other server has stopped, so neither of its ports answers.
        Host.Setup("127.0.0.1:" + other.HttpPort, "127.0.0.1:" + other.TcpPort, Prefs);
        Host.Start();
        Do("type LoginView/panel_login/txtUserName alice", "type LoginView/panel_login/txtPassword 123456",
            "click LoginView/panel_login/btnLogin");
        Shows("content \"Kết nối tới máy chủ thất bại!\"", "ui_dialog");
        // The connection error must also take down the loading overlay.
        Assert.DoesNotContain("ui_loading", Show());
        Do("click ui_dialog/btnOk", "click LoginView/panel_login/btnRegister", "type " + Panel + "txtReName erin",
            "type " + Panel + "txtReEmail erin@x.com", "type " + Panel + "txtRePass 111", "type " + Panel + "txtReComPass 111",
            "click " + Panel + "btnSendRegister");
        Shows("content \"Kết nối tới máy chủ thất bại!\"", "ui_dialog");
        Assert.DoesNotContain("ui_loading", Show());
    }

    [Fact]
    public void SavedLogInReachesTheHallOnTheNextStart()
    {
        LogIn("bob");
        // The saved prefs hold no plain password.
        Assert.DoesNotContain("123456", File.ReadAllText(Prefs));
        Setup();
        Host.Start();
        // The second start goes straight to the hall on the saved log-in.
        Shows("txtName \"bob\"", "HallView/userInfo");
    }

    [Fact]
    public void NewUserRegistersInTheRegisterSceneAndReachesTheHall()
    {
        Host.Start();
        Do("click LoginView/btnRegisterScene", "type RegisterView/txtUsername erin", "type RegisterView/txtPassword 111",
            "type RegisterView/txtRePassword 111", "type RegisterView/txtEmail erin@x.com", "click RegisterView/btnRegister");
        // A newly registered user starts at 100.000.
        Shows("txtMoney \"100.000\"", "HallView/userInfo");
    }

    [Fact]
    public void RegisterPanelChecksTheFormAndTheServerRefusesATakenName()
    {
        Host.Start();
        Do("click LoginView/panel_login/btnRegister", "click " + Panel + "btnSendRegister");
        // The first check refuses an empty form.
        Shows("\"Các trường dữ liệu không được để trống.\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "type " + Panel + "txtReName Bob", "type " + Panel + "txtReEmail bob@x.com",
            "type " + Panel + "txtRePass 111", "type " + Panel + "txtReComPass 112", "click " + Panel + "btnSendRegister");
        // Passwords 111 and 112 differ.
        Shows("\"Hai mật khẩu không trùng nhau. Vui lòng kiểm tra lại!\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "type " + Panel + "txtReComPass 111", "type " + Panel + "txtReEmail bob@x",
            "click " + Panel + "btnSendRegister");
        // An email without a dot after the @ is refused.
        Shows("\"Email nhập không đúng\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "type " + Panel + "txtReEmail bob@x.com", "click " + Panel + "btnSendRegister");
        // Every field is now valid, and the server refuses Bob as already taken.
        Shows("\"Tên đăng nhập đã tồn tại!\"", "ui_dialog");
    }

    [Fact]
    public void SocialTokenQuickRegistersOneUserThatTheNextStartLogsInAgain()
    {
        // The social token comes from this variable. The finally block clears it so later tests
        // see no token.
        Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", "fb-token-1");
        try
        {
            Host.Start();
            Do("click LoginView/panel_login/btnLoginFacebook");
            Shows("txtMoney \"100.000\"", "HallView/userInfo");
            // The generated user name is captured so the next start can be matched against it.
            string name = Regex.Match(Show("HallView/userInfo"), "txtName \"(.+)\"").Groups[1].Value;
            Setup();
            Host.Start();
            Shows("txtName \"" + name + "\"", "HallView/userInfo");
        }
        finally { Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", null); }
    }

    [Fact]
    public void SocialLogInWithoutATokenFails()
    {
        Host.Start();
        Do("click LoginView/panel_login/btnLoginFacebook");
        // Without a token, each provider button fails with its own message.
        Shows("content \"Đăng nhập thất bại.\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "click LoginView/panel_login/btnLoginGoogle");
        Shows("content \"Đăng nhập không thành công!\"", "ui_dialog");
    }

    [Fact]
    public void PushRegistrationLogsAnEmptyTokenOrPostsIt()
    {
        var log = new StringWriter();
        var sync = TextWriter.Synchronized(log); // the in-process server prints from its own threads
        // Reads under the same lock the synchronized writer takes.
        string Log() { lock (sync) return log.ToString(); }
        var console = Console.Out;
        Console.SetOut(sync);
        try
        {
            Host.Start();
            // With no device token, the first start only logs that the token is empty.
            Assert.Contains("Device token empty", Log());
            Environment.SetEnvironmentVariable("PUSH_DEVICE_TOKEN", "push-token-1");
            Setup();
            Host.Start();
            // The post happens asynchronously, so the test waits for the server to print it.
            Assert.True(Until(() => Log().Contains("POST /push_registration_id")), Log());
            Assert.Contains("reg_id=push-token-1", Log());
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("PUSH_DEVICE_TOKEN", null);
        }
    }

    [Fact]
    public void EscapeOnTheLoginScreenAsksAndOkQuits()
    {
        Host.Start();
        Do("key Escape");
        Shows("content \"Bạn có muốn thoát khỏi game?\"", "ui_dialog");
        Do("click ui_dialog/btnOk");
        // OK in the quit dialog sets QuitRequested.
        Assert.True(Application.QuitRequested);
    }
}
