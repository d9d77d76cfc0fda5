/*
 * Covers the game lobby: creating a room, inviting bob, who joins through a bare realtime client,
 * seat chat, leaving, default room names and advance search. It also checks the warning when lobby
 * data never arrives, and runs AdvanceSearchModel.Filter directly on a fixed list of rooms. bob is
 * set up with Visitor before alice logs in, and his events are handled only when a test calls
 * ProcessEvents.
 */
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void CreateInviteChatAndLeaveARoom()
    {
        var bob = Visitor("bob");
        int invitedTo = 0;
        // A reply whose command byte is 13 carries the room id bob is invited to.
        bob.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
        {
            var p = (SFSObject)e.Params["params"];
            if (p.GetByte("command") == 13) invitedTo = p.GetInt("roomId");
        });
        LogIn();
        Shows("Mậu Binh", "HallView/gridParent");
        Do("wait 0.2", "click HallView/gridParent/HallItem(Clone)#2");
        Shows("btnCreate", "LobbyView");
        // Waiting for the loading overlay to go keeps the create click from landing before the
        // room list exists.
        Assert.True(Until(() => !Show().Contains("ui_loading")));   // the lobby data came
        Do("click LobbyView/panelRooms/btnCreate");
        Shows("sliderBet [slider 0 of 0..2]", "ui_create_room");
        // Bet step 1 is 10.000, and max-user choice 1 gives three seats, as the later row shows.
        Do("type ui_create_room/txtName ban1", "slide ui_create_room/sliderBet 1", "select ui_create_room/drdMaxUser 1",
            "toggle ui_create_room/kieuChoi/TgKhongChuong", "click ui_create_room/btnCreate");
        Shows("txtRoomName \"ban1\"", "LobbyView/panelRoom");
        Shows("txtName \"alice\"", "LobbyView/panelRoom/seats[0]");

        Do("click LobbyView/panelRoom/btnInvite");
        Shows("txtUserName \"bob\"", "ui_invite");
        Do("click ui_invite/grid/bob", "click ui_invite/btnInvite");
        Assert.True(Until(() => { bob.ProcessEvents(); return invitedTo > 0; }));
        // bob joins the invited room with the room id taken from the invite.
        bob.Send(new ExtensionRequest("Game", new SendJoinRoom(3, invitedTo, "").getSFSObject()));
        Shows("txtName \"bob\"", "LobbyView/panelRoom/seats[1]");

        Do("click LobbyView/panelRoom/btnChat", "type ChatView/input_chat xin chao", "click ChatView/btn_send");
        // The line typed in chat appears as a bubble on alice's seat.
        Shows("txtChat \"xin chao\"", "LobbyView/panelRoom/seats[0]");
        Do("click LobbyView/panelRoom/btnLeave");
        // After alice leaves, the row reads bet 10.000 with one of three seats taken, which is
        // bob.
        Shows("\"ban1  10.000  1/3\"", "LobbyView/panelRooms/gridRooms");

        // No name typed: the room gets a made-up one.
        Do("click LobbyView/panelRooms/btnCreate");
        Shows("sliderBet [slider 0 of 0..2]", "ui_create_room");
        Do("click ui_create_room/btnCreate");
        // Only the start of the made-up name is checked.
        Shows("txtRoomName \"test", "LobbyView/panelRoom");
        Do("click LobbyView/panelRoom/btnLeave");
        Shows("btnSearch", "LobbyView/panelRooms");

        // Advance search: 20.000 only leaves no room.
        Do("click LobbyView/panelRooms/btnSearch", "select ui_search_room/dropdownMin 2", "click ui_search_room/btnSearch");
        // The ban1 row's 10.000 bet is below the chosen minimum.
        Assert.True(Until(() => !Show("LobbyView/panelRooms/gridRooms").Contains("ban1")));
    }

    [Fact]
    public void NoLobbyDataInTenSecondsWarnsAndAsksAgain()
    {
        // bob's room exists before alice logs in, so the lobby has a row once its data arrives.
        Visitor("bob").Send(new ExtensionRequest("Game", new CommandRequest(11, 1).getSFSObject()));  // bob's room
        LogIn();
        Shows("Tiến Lên", "HallView/gridParent");
        Stalled(() =>
        {
            Do("wait 0.2", "click HallView/gridParent/HallItem(Clone)");
            Shows("ui_loading");
            // Replies are held, so after about ten seconds the warning appears; the wait allows
            // 15. The loading overlay must then be gone.
            Shows("Không có phản hồi từ máy chủ. Vui lòng kiểm tra lại đường truyền", "ui_dialog", 15);
            Assert.DoesNotContain("ui_loading", Show());
        });
        // Once the lock drops, the request asked again is answered and bob's room shows at 1.000
        // with 1/4 seats.
        Shows("1.000  1/4\"", "LobbyView/panelRooms/gridRooms");
    }

    [Fact]
    public void AdvanceSearchFiltersAndSorts()
    {
        var rooms = new List<LobbyRoomModel>
        {
            new LobbyRoomModel { id = 1, bet = 1000, players = 0, maxPlayers = 4 },
            new LobbyRoomModel { id = 2, bet = 5000, players = 4, maxPlayers = 4 },
            new LobbyRoomModel { id = 3, bet = 10000, players = 1, maxPlayers = 4 },
            new LobbyRoomModel { id = 4, bet = 50000, players = 2, maxPlayers = 4 },
        };
        string Ids(AdvanceSearchModel m) => string.Join(",", m.Filter(rooms).ConvertAll(r => r.id));
        // The bet range keeps both ends: 1000 and 10000 stay and 50000 drops. Room 2 stays because
        // full tables are not hidden.
        Assert.Equal("1,2,3", Ids(new AdvanceSearchModel { startMoney = 1000, toMoney = 10000 }));
        // Full room 2 drops, and descending bet order gives 10000 then 1000.
        Assert.Equal("3,1", Ids(new AdvanceSearchModel { startMoney = 1000, toMoney = 10000, hideFullTable = true, sortByMoneyDesc = true }));
        // Empty room 1 and full room 2 drop. With both sort flags set, the rows come out in
        // ascending order.
        Assert.Equal("3,4", Ids(new AdvanceSearchModel { startMoney = 1000, toMoney = 50000, hideEmtyTable = true, hideFullTable = true,
            sortByMoneyAsc = true, sortByMoneyDesc = true }));
    }
}
