/*
 * Checks the hall after log-in: the game grid and menu windows, the feature string that trims
 * them, moving between servers, hall chat between two clients, and the running-message ticker.
 * Ticker tests rewrite the server's data through UseData before logging in and speed up game time
 * with Time.timeScale. They then read the order of passes with Passes, which samples the ticker's
 * text position every frame. The chat test drives a second player through a bare realtime client
 * whose events are handled only when the test calls ProcessEvents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hall, the server list, chat in the hall and the running messages.</summary>
public class HallTests : GameTest
{
    /// <summary>
    /// Counts the lines of a shown tree whose trimmed text starts with the prefix, for example six
    /// HallItem(Clone) lines for six games. Indentation is ignored, so nested matches count too.
    /// </summary>
    static int Lines(string shown, string start) => shown.Split('\n').Count(l => l.TrimStart().StartsWith(start));

    /// <summary>
    /// Waits up to the default ten seconds until an active object with that name exists.
    /// </summary>
    static bool Open(string window) => Until(() => GameObject.Find(window) != null);

    static void OpenMenu()
    {
        Do("click HallView/btnShowHideMenu");
        // The folded menu shows scale 0; the test waits for it to unfold before clicking its
        // slots.
        Assert.True(Until(() => !Show("HallView/menuHide").Contains("scale 0")));
    }

    [Fact]
    public void HallListsGamesOpensWindowsShowsBalanceAndQuits()
    {
        LogIn();
        // The data file lists six games.
        Assert.True(Until(() => Lines(Show("HallView/gridParent"), "HallItem(Clone)") == 6));
        Assert.Contains("Xóc Đĩa", Show("HallView/gridParent"));
        Assert.Contains("Button", Show("BtnChonGame"));
        // The window of the new event, opened once after log-in, clears fromLogin (EventView); the event button's then stays.
        Assert.True(Until(() => GameManager.Instance.isReceiveEvent && !GameManager.Instance.fromLogin));
        OpenMenu();
        // Each pair names a button path under HallView and the window it must open.
        foreach (var (button, window) in new[] { ("slot_btnRecharge/btnRecharge", "ui_recharge"), ("slot_btnMail/btnMail", "ui_mail"),
            ("slot_btnEvent/btnEvent", "ui_event"), ("slot_btnBonus/btnBonus", "ui_invite_friend"), ("slot_btnRank/btnRank", "ui_top"),
            ("slot_btnExchange/btnExchange", "ui_exchange"), ("slot_btnBuddy/btnBuddy", "ui_buddy"),
            ("menuHide/slot_btnSelectServer/btnSelectServer", "ui_server_list"), ("menuHide/slot_btnSetting/btnSetting", "ui_setting"),
            ("menuHide/slot_btnFeedback/btnFeedback", "ui_help") })
        {
            Do("click HallView/" + button);
            Assert.True(Open(window), window);
        }
        // Closing the mail window counts the unread letters it cached.
        Shows("Chơi cùng nhé", "ui_mail");
        Do("click ui_mail/btnClose[0]");
        // The mail badge shows the two unread letters.
        Shows("Text \"2\"", "HallView/slot_btnMail/btnMail/img_notification_mail");
        // Banner images load asynchronously, so the test waits for both before reading the second
        // link.
        Assert.True(Until(() => GameManager.Instance.banner.images?.Length == 2));
        Assert.Equal("http://127.0.0.1/event/2", GameManager.Instance.banner.urls[1]);

        // Pay runs under the store lock because server threads read the store. Expected balances:
        // 1.000.000 + 5000 = 1.005.000 IP and 50.000 + 100 = 50.100 XU.
        lock (Server.Store.Lock) Server.Store.Pay(Server.Store.Find("alice"), 5000, 100);
        Shows("txtMoney \"1.005.000\"", "HallView/userInfo");
        Shows("txtXu \"50.100\"", "HallView/userInfo");

        // Escape and the quit button open the same dialog. Cancel must close it, and OK must set
        // QuitRequested.
        Do("key Escape");
        Shows("Bạn có muốn thoát khỏi game?", "ui_dialog");
        Do("click ui_dialog/btnCancel");
        Assert.True(Until(() => GameObject.Find("ui_dialog") == null));
        Do("click HallView/btnQuit");
        Shows("Bạn có muốn thoát khỏi game?", "ui_dialog");
        Do("click ui_dialog/btnOk");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void FeatureCodesHideGamesAndButtonsAndAGameOpensItsLobby()
    {
        // The replace only works if the data file's feature string matches exactly. The shorter
        // string leaves two games and only the recharge and mail slots.
        UseData(d => d.Replace("nt ht sk ph bb mb nc cm cd ct dt tt ix cn qt hi lm he 01 02 03 04 05 06 07", "nt ht 01 03"));
        LogIn();
        Assert.True(Until(() => Lines(Show("HallView/gridParent"), "HallItem(Clone)") == 2));
        string hall = Show("HallView");
        Assert.Contains("Mậu Binh", hall);
        // The slot names, with the slot_ prefix removed, must appear in exactly this order.
        Assert.Equal(new[] { "btnRecharge", "btnMail" }, hall.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("slot_")).Select(l => l.Substring(5)));
        Assert.DoesNotContain("Button", Show("BtnChonGame"));
        Do("click HallView/gridParent/HallItem(Clone)#1");
        Assert.True(Open("LobbyView"));
        Assert.Equal("Mậu Binh", GameManager.Instance.hallScenceSelect.name);
    }

    [Fact]
    public void ServerListMovesToTheChosenServer()
    {
        LogIn();
        // The Tai Xiu window opens with the hall; it must open again after the move.
        Assert.True(Open("ui_MiniGame_TaiXiu"));
        OpenMenu();
        Do("click HallView/menuHide/slot_btnSelectServer/btnSelectServer");
        Shows("Máy chủ 3", "ui_server_list");
        // One more frame lets the list mark the current server.
        Host.Frame();
        Assert.Contains("imgSelected", Show("ui_server_list/gridServer/ServerItem(Clone)"));
        Do("click ui_server_list/gridServer/ServerItem(Clone)#2");
        // The second server answers busy and the game stays where it is.
        Shows("Server Game đang bận. Vui lòng chọn server khác!", "ui_dialog");
        Do("click ui_dialog/btnOk", "click ui_server_list/gridServer/ServerItem(Clone)#1");
        // Logged in again there, the hall is back and opens Tai Xiu in the new connection.
        Assert.True(Until(() => GameObject.Find("HallView") != null && GameObject.Find("ui_MiniGame_TaiXiu") != null));
        // The game now points at the second realtime port.
        Assert.Equal(Server.TcpPort2.ToString(), IPSetting.Instance.server.port);
        OpenMenu();
        Do("click HallView/menuHide/slot_btnSelectServer/btnSelectServer");
        Shows("imgSelected", "ui_server_list/gridServer/ServerItem(Clone)#1");
        // The selected mark has moved from the first item to the chosen one.
        Assert.DoesNotContain("imgSelected", Show("ui_server_list/gridServer/ServerItem(Clone)"));
    }

    [Fact]
    public void TwoPlayersSeeEachOthersLinesInTheHallChat()
    {
        LogIn();
        // bob's game, driven through the client API: log-in with a web token, and Tai Xiu opened as the hall does.
        var bob = new SmartFox();
        string heard = "";
        bob.AddEventListener(SFSEvent.PUBLIC_MESSAGE, e => heard += e.Params["message"] + "|");
        bob.Connect("127.0.0.1", Server.TcpPort);
        Assert.True(Until(() => { bob.ProcessEvents(); return bob.IsConnected; }));
        var login = new SFSObject();
        // The token is issued under the store lock because server threads share the store.
        lock (Server.Store.Lock) login.PutUtfString("accessToken", Server.Store.Issue(Server.Store.Find("bob")));
        var taiXiu = new SFSObject();
        taiXiu.PutByte("command", 2);
        taiXiu.PutInt("gameId", 7);
        bob.Send(new LoginRequest("bob", "", "", login));
        bob.Send(new ExtensionRequest("Game", taiXiu));
        // Joining the TaiXiu room puts bob in the hall chat, where his line goes out before alice
        // types.
        Assert.True(Until(() => { bob.ProcessEvents(); return bob.LastJoinedRoom?.Name == "TaiXiu"; }));
        bob.Send(new PublicMessageRequest("Chào alice"));

        // An empty line is not sent; a typed one and a template phrase are.
        Do("click HallView/btnChat", "click ChatView/btn_send", "type ChatView/input_chat Chào bob", "click ChatView/btn_send",
            "click ChatView/btn_template_chats[2]");
        // alice's own lines and other players' lines carry different name colors.
        Shows("<color=#00FF0063>alice:</color> <color=#FFFFFFFF>Thua đi cưng.</color>", "ChatView/scr");
        Shows("<color=#FFC900FF>bob:</color> <color=#FFFFFFFF>Chào alice</color>", "ChatView/scr");
        // The split count minus one gives two alice lines: the empty send added nothing.
        Assert.Equal(2, Show("ChatView/scr").Split("alice:").Length - 1);
        // The typed line enters the template list at index 0.
        Assert.Contains("\"Chào bob\"", Show("ChatView/btn_template_chats[0]"));
        // bob must hear alice's two lines in the order she sent them.
        Assert.True(Until(() => { bob.ProcessEvents(); return heard.EndsWith("Chào bob|Thua đi cưng.|"); }), heard);
        bob.Disconnect();
    }

    /// <summary>Logs in with the server pushing A (event, 2 passes), B (web), C (mail), D (none), one a second.</summary>
    RunningMessageView Ticker()
    {
        UseData(d =>
        {
            // The data file holds comments, so parsing skips them.
            var data = JsonNode.Parse(d, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            // Messages are pushed one second apart.
            data["runningMessageSeconds"] = 1;
            data["runningMessages"] = JsonNode.Parse(@"[
                {""content"":""A"",""target"":""event"",""targetId"":""2"",""number"":2,""isIngame"":false},
                {""content"":""B"",""target"":""open_web"",""targetId"":""http://127.0.0.1/gift"",""number"":1,""isIngame"":false},
                {""content"":""C"",""target"":""mess_deposit"",""targetId"":""[admin] [Nạp tiền] [Soạn NAP]"",""number"":1,""isIngame"":false},
                {""content"":""D"",""target"":""none"",""targetId"":"""",""number"":1,""isIngame"":false}]");
            return data.ToJsonString();
        });
        LogIn();
        // Eight times game speed makes the passes fit within the waits.
        Time.timeScale = 8;
        return GameObject.Find("RunningMessageView").GetComponent<RunningMessageView>();
    }

    /// <summary>Runs frames until the texts of the passes, in turn, hold the expected ones; onPass gets each pass's number.</summary>
    static void Passes(RunningMessageView view, string expected, Action<int> onPass = null)
    {
        var passes = new List<string>();
        // Because shown starts false, the first visible frame always records a pass whatever this
        // value is.
        float lastX = 600;
        bool shown = false;
        // A pass starts when the text jumps back to the right or the ticker shows again.
        Assert.True(Until(() =>
        {
            float x = view.txtRunning.transform.localPosition.x;
            bool on = view.background.activeSelf;
            // The text scrolls leftward and restarts at the right, so a rise in x, or the
            // background turning on again, marks a new pass.
            if (on && (!shown || x > lastX))
            {
                passes.Add(view.txtRunning.GetComponent<Text>().text);
                onPass?.Invoke(passes.Count);
            }
            lastX = x;
            shown = on;
            // Succeeds once the joined pass texts contain the expected run. The failure message
            // lists the texts recorded within the 30 seconds.
            return string.Concat(passes).Contains(expected);
        }, 30), string.Concat(passes));
    }

    [Fact]
    public void RunningMessagesScrollInTurnEachItsPasses()
    {
        // A's number of 2 gives it two passes in a row, so the expected run is D, A, A, B, C.
        Passes(Ticker(), "DAABC");
    }

    [Fact]
    public void AnInGameMessageKeepsItsTextAfterAnotherMessageCutIn()
    {
        // Clearing the server's messages before log-in leaves only the ones this test shows.
        Server.Store.Data["runningMessages"] = new JsonArray();
        ExchangeTests.Hall();   // the feature string turns the ticker on
        Time.timeScale = 8;
        var view = GameObject.Find("RunningMessageView").GetComponent<RunningMessageView>();
        view.ShowRunningMessage(new RunningMessageModel { content = "G", target = "none", number = 3, isIngame = true });
        Passes(view, "GGOG", pass =>
        {
            // At G's second pass, O cuts in for one pass. The run GGOG shows G then resumes with
            // its own text to finish its three passes.
            if (pass == 2) view.ShowRunningMessage(new RunningMessageModel { content = "O", target = "none", number = 1 });
        });
    }

    [Fact]
    public void TappingARunningMessageShowsItsTarget()
    {
        var view = Ticker();
        // Waits up to 20 seconds until the ticker shows the given text.
        Func<string, bool> current = text => Until(() => view.txtRunning.GetComponent<Text>().text == text, 20);
        Assert.True(current("D"));
        // Host.Run is used to read the reply. D's target none leaves the background not
        // interactable.
        Assert.Contains("is not interactable", Host.Run("click RunningMessageView/background"));
        Assert.True(current("A"));
        Do("click RunningMessageView/background");
        // A's target is event id 2, so the tap opens the event window with that event's text.
        Shows("Nạp thẻ cào trong tuần được tặng thêm 20% giá trị.", "ui_event");
        Assert.True(current("B"));
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        Do("click RunningMessageView/background");
        Console.SetOut(console);
        // B's tap prints the OpenURL call with the user name appended after a hash.
        Assert.Contains("OpenURL: http://127.0.0.1/gift#alice", printed.ToString());
        Assert.True(current("C"));
        Do("click RunningMessageView/background");
        // C's bracketed target parts fill the mail's recipient and subject.
        Shows("input_to_user [input \"admin\"]", "ui_mail");
        Shows("input_subject [input \"Nạp tiền\"]", "ui_mail");
    }
}
