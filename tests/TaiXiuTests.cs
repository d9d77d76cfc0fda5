using System;
using System.IO;
using Sfs2X.Requests;
using Xunit;

public class TaiXiuTests : GameTest
{
    const string T = "ui_MiniGame_TaiXiu/bgGame";

    public TaiXiuTests() : base(ShortRounds()) { }

    /// <summary>data.json with rounds of 5 s betting, 1 s roll and 1 s paying.</summary>
    static string ShortRounds()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "data-short-rounds.json");
        File.WriteAllText(path, File.ReadAllText(GameServer.DefaultData).Replace(
            "\"betSeconds\": 20, \"rollSeconds\": 3, \"resultSeconds\": 11", "\"betSeconds\": 5, \"rollSeconds\": 1, \"resultSeconds\": 1"));
        return path;
    }

    [Fact]
    public void OppositeBetsInOneRoundPayTheWinner()
    {
        var bob = Visitor("bob");
        bob.Send(new ExtensionRequest("Game", new CommandRequest(2, 7).getSFSObject()));   // opens Tai Xiu
        LogIn();
        // A card room first: the player stays in the Tai Xiu room.
        Shows("Tiến Lên", "HallView/gridParent");
        Do("wait 0.2", "click HallView/gridParent/HallItem(Clone)");
        Shows("btnQuickPlay", "LobbyView");
        Do("wait 0.2", "click LobbyView/panelRooms/btnQuickPlay");
        Shows("txtRoomName", "LobbyView");
        Do("click LobbyView/btnBack");
        Shows("Button", "BtnChonGame");
        Do("click BtnChonGame/Button");
        for (int round = 0; round < 2; round++)   // the second round opens while the first result shows
        {
            Shows("Tính tiền!", T + "/objGameState");
            Shows("Người chơi đặt cửa!", T + "/objGameState");
        }

        Do($"click {T}/btnInputTai", $"click {T}/gridBtnMoney/lstBtnMoney[0](Clone)", $"click {T}/inputField/btnYes");   // 5M
        Shows("Số dư IP không đủ để đặt cửa!", "ui_dialog");
        Do("click ui_dialog/btnOk", $"click {T}/btnInputTai", $"click {T}/gridBtnMoney/lstBtnMoney[3](Clone)", $"click {T}/inputField/btnYes");
        bob.Send(new ExtensionRequest("TaiXiu", new PlayerBetTaiXiu(20000, 1, "IP").getSFSObject()));
        Shows("txtMyMoneyTai \"10.000\"", T);
        Shows("txtMoneyXiu \"20.000\"", T);
        Shows("txtmyMoney \"990.000\"", T);

        // The round's result is the newest in the list (the window has shown results since the log-in).
        string[] Results() => Show(T + "/scrResults/content/gridResult").Split("imgResult");
        int before = Results().Length;
        Assert.True(Until(() => Results().Length > before));
        bool tai = Results()[^1].StartsWith("Tai");
        Shows("txtmyMoney \"" + (tai ? "1.010.000" : "990.000") + "\"", T);
        Shows("txtMoneyExchange \"" + (tai ? "+" : "-") + "10.000 IP", T);
        Assert.True(Until(() => { lock (Server.Store.Lock) return Server.Store.Find("bob").Money == (tai ? 480000 : 520000); }));
        Do($"click {T}/btnHistory");
        Shows("result \"" + (tai ? "Tài" : "Xỉu") + "\"", "ui_history_taixiu");
    }
}
