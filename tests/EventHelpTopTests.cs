/*
 * Checks the event list, the help and feedback window, and the leaderboard, all reached from the
 * hall. Each test first calls InHall so the hall's buttons are set. It then passes click, type and
 * wait commands to Do and inspects the text dump that Show returns for a UI path. Host.Find and
 * Host.Frames are used where a window must be gone or a frame must pass.
 */
using UnityEngine;
using Xunit;

public class EventHelpTopTests : GameTest
{
    /// <summary>Logs in and waits until the hall data has set the buttons.</summary>
    static void InHall()
    {
        LogIn();
        Shows("HallItem(Clone)#5", "HallView");
        Do("wait 0.2");
    }

    [Fact]
    public void EventsNewestFirstWithMarksDetailThenBackThenClose()
    {
        InHall();
        Do("click HallView/slot_btnEvent/btnEvent");
        Shows("EventItem(Clone)#2", "ui_event/ui_list_event/content");
        string rows = Show("ui_event/ui_list_event/content");
        // Events are expected newest first, so each title must appear earlier in the dump than the
        // next one. The dump is passed as the failure message so it is printed when the order is
        // wrong.
        Assert.True(rows.IndexOf("NẠP THẺ TẶNG 20%") < rows.IndexOf("CHÀO MỪNG TÂN THỦ")
            && rows.IndexOf("CHÀO MỪNG TÂN THỦ") < rows.IndexOf("ĐUA TOP THÁNG"), rows);
        // The first row carries the new mark, the second the hot mark, and the third no state
        // object at all.
        Assert.Contains("[sprite spr_new]", Show("ui_event/ui_list_event/content/EventItem(Clone)"));
        Assert.Contains("[sprite spr_hot]", Show("ui_event/ui_list_event/content/EventItem(Clone)#1"));
        Assert.DoesNotContain("objState", Show("ui_event/ui_list_event/content/EventItem(Clone)#2"));

        Do("wait 0.1", "click ui_event/ui_list_event/content/EventItem(Clone)#1");
        Assert.Contains("txtContentEvent \"Đăng ký tài khoản mới nhận ngay 100.000 IP.\"", Show("ui_event"));
        Assert.Contains("txtSubjectEvent \"CHÀO MỪNG TÂN THỦ\"", Show("ui_event"));
        // The first close button leaves the detail and returns to the list. A second click on the
        // same path then closes the whole window.
        Do("click ui_event/btnClose[0]");
        Assert.Contains("EventItem(Clone)#2", Show("ui_event/ui_list_event"));
        Do("click ui_event/btnClose[0]");
        Assert.Null(Host.Find("ui_event"));
    }

    [Fact]
    public void HelpTopicsDetailContactAndASentFeedback()
    {
        InHall();
        // The feedback button sits in the hidden menu, so the menu must be shown first.
        Do("click HallView/btnShowHideMenu", "click HallView/menuHide/slot_btnFeedback/btnFeedback");
        Shows("txtSubject \"CÁCH NẠP TIỀN\"", "ui_help/uiHelp");
        Do("wait 0.1", "click ui_help/uiHelp/scr/content/uiListHelp/HelpItem(Clone)#1");
        Shows("txtContentHelp \"Đặt cửa Tài (11-18) hoặc Xỉu (3-10) trước khi hết giờ.\"", "ui_help/uiContentHelp");
        Do("click ui_help/uiContentHelp/btnThoat");
        Shows("HelpItem(Clone)#2", "ui_help/uiHelp");
        Do("click ui_help/btnShowContact");
        // The expected text holds a backslash followed by n, not a line break.
        Shows("Email: hotro@example.com\\nHotline: 0900000000", "ui_help/uiContact");

        Do("click ui_help/btnShowFeedback", "type ui_help/uiFeedback/inputTitle Lỗi nạp thẻ",
            "type ui_help/uiFeedback/inputConten Thẻ bị trừ tiền", "click ui_help/uiFeedback/btnSendFieldBack");
        Shows("Cảm ơn bạn đã góp ý!", "ui_dialog");
        // A successful send clears both fields.
        Assert.Contains("inputTitle [input \"\"]", Show("ui_help/uiFeedback"));
        Assert.Contains("inputConten [input \"\"]", Show("ui_help/uiFeedback"));
    }

    [Fact]
    public void FeedbackWarnsOnAnEmptyFieldAndShowsARefusal()
    {
        InHall();
        Do("click HallView/btnShowHideMenu", "click HallView/menuHide/slot_btnFeedback/btnFeedback",
            "click ui_help/btnShowFeedback", "click ui_help/uiFeedback/btnSendFieldBack");
        // The title is checked before the content, so an empty form warns about the title first.
        Shows("Bạn chưa nhập Tiêu Đề thư!", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_help/uiFeedback/inputTitle Góp ý", "click ui_help/uiFeedback/btnSendFieldBack");
        Shows("Bạn chưa nhập nội dung thư!", "ui_dialog");
        // The session has ended on the server: it refuses the feedback and the form keeps it.
        GameManager.Instance.userInfo.accessToken = "expired";
        Do("click ui_dialog/btnOk", "type ui_help/uiFeedback/inputConten Nội dung", "click ui_help/uiFeedback/btnSendFieldBack");
        Shows("Phiên đăng nhập không hợp lệ!", "ui_dialog");
        // A refused send keeps what the user typed.
        Assert.Contains("inputConten [input \"Nội dung\"]", Show("ui_help/uiFeedback"));
    }

    [Fact]
    public void LeaderboardOpensOnTheMonthAndLoadsEachTabOnce()
    {
        InHall();
        Do("click HallView/slot_btnRank/btnRank");
        // The window opens on panel 1. The test waits until the first row's avatar texture is set
        // before reading the rows.
        Shows("imgAvatar [texture", "ui_top/lstPanel[1]/lstGrid[1]/Item");
        // The pattern lets any whitespace sit between the name and its value. Values are grouped
        // with dots, so 3000 shows as 3.000.
        Assert.Matches("txtName \"carol\"\\s+txtValue \"3.000\"", Show("ui_top/lstPanel[1]/lstGrid[1]/Item"));
        Do("click ui_top/lstButton[0]");
        Shows("txtValue \"2.500.000\"", "ui_top/lstPanel[0]/lstGrid[0]/Item");
        Do("click ui_top/lstButton[2]");
        Shows("txtName \"bob\"", "ui_top/lstPanel[2]/lstGrid[2]/Item");
        // Clicking the already-loaded tab again and letting one frame pass must not add rows. A
        // fourth row, Item#3, would mean the tab was loaded a second time.
        Do("click ui_top/lstButton[2]");
        Host.Frames(1);
        Assert.DoesNotContain("Item#3", Show("ui_top/lstPanel[2]"));
    }
}
