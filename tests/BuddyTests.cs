/*
 * Drives the friends window with scripted steps and checks the results. Each test opens the window
 * as one user through OpenFriends, then passes click, type and wait commands to Do, and checks the
 * text dump that Show returns for a UI path. The two tests depend on friend lists and requests
 * that outlast a new Setup and log-in: a request bob sends is expected to reach carol, and alice
 * starts with one pending request.
 */
using System.IO;
using Xunit;

public class BuddyTests : GameTest
{
    /// <summary>Logs in (a new start with no saved log-in) and opens the friends window once the hall has set its buttons.</summary>
    void OpenFriends(string user)
    {
        Setup();
        File.Delete(Prefs);
        LogIn(user);
        Shows("HallItem(Clone)#5", "HallView");
        Do("wait 0.2", "click HallView/slot_btnBuddy/btnBuddy");
    }

    [Fact]
    public void ARequestSentByNameReachesTheOtherUser()
    {
        OpenFriends("bob");
        Shows("btnGetAllFriend [button] \"Danh sách bạn bè (1)\"", "ui_buddy");
        Assert.Contains("txtName \"alice\"", Show("ui_buddy/uiListFriend"));
        // Sending with the name field still empty must bring up the warning dialog before any
        // request goes out.
        Do("click ui_buddy/btnShowUiRequestFriend", "click ui_buddy/uiRequestFriend/btnSendRequest");
        Shows("Hãy nhập tên người chơi!", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_buddy/uiRequestFriend/inputUserName carol", "click ui_buddy/uiRequestFriend/btnSendRequest");
        Shows("Đã gửi lời mời kết bạn tới carol", "ui_dialog");
        // After the wait, bob's friend count is still 1, so a sent request must not add a friend.
        Do("wait 0.5");
        Assert.Contains("Text \"Danh sách bạn bè (1)\"", Show("ui_buddy/btnGetAllFriend/btnDuocChon"));

        // This second Setup and log-in must keep the request bob sent.
        OpenFriends("carol");
        Do("click ui_buddy/btnGetListRequest");
        Shows("btnGetListRequest [button] \"Yêu cầu kết bạn (1)\"", "ui_buddy");
        Assert.Contains("txtName \"bob\"", Show("ui_buddy/uiListRequest"));
    }

    [Fact]
    public void SearchShowsOnlyTheFriendFoundAndCloseShowsAll()
    {
        OpenFriends("alice");
        Do("click ui_buddy/btnGetListRequest");
        Shows("txtName \"carol\"", "ui_buddy/uiListRequest");
        // Clicking the request row accepts it, so the pending count drops to 0 and the friend
        // count rises from 1 to 2.
        Do("wait 0.1", "click ui_buddy/uiListRequest/gvRequestFriend/BuddyItem(Clone)");
        Shows("Bạn và carol đã là bạn bè", "ui_dialog");
        Shows("btnGetListRequest [button] \"Yêu cầu kết bạn (0)\"", "ui_buddy");
        Do("click ui_dialog/btnOk", "click ui_buddy/btnGetAllFriend");
        Shows("Danh sách bạn bè (2)", "ui_buddy");

        // A search for bob must leave only bob in the list; carol drops out.
        Do("type ui_buddy/uiListFriend/inputSearch bob", "click ui_buddy/uiListFriend/btnSearch", "wait 1");
        Assert.Contains("txtName \"bob\"", Show("ui_buddy/uiListFriend"));
        Assert.DoesNotContain("carol", Show("ui_buddy/uiListFriend"));
        Do("type ui_buddy/uiListFriend/inputSearch dave", "click ui_buddy/uiListFriend/btnSearch");
        Shows("Không có người bạn này trong danh sách bạn bè!", "ui_dialog");
        // Closing the search brings back the full list, carol included, and removes the
        // close-search button.
        Do("click ui_dialog/btnOk", "click ui_buddy/uiListFriend/btnCloseSearch");
        Assert.Contains("txtName \"carol\"", Show("ui_buddy/uiListFriend"));
        Assert.DoesNotContain("btnCloseSearch", Show("ui_buddy/uiListFriend"));
    }
}
