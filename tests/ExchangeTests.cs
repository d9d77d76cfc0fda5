/*
 * Drives the exchange, transfer and IP-to-XU screens the way a player would, using typed commands.
 * It then checks both what the screens show and what the in-process server's store holds. Helpers
 * open each screen from a logged-in hall. Tests that race two replies use Stalled, which holds the
 * store lock so the server cannot answer until the steps inside finish. Balances come from the
 * data file: alice starts at 1.000.000 IP and 50.000 XU, and bob at 500.000 IP.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Gift exchange, transfer and IP to XU.</summary>
public class ExchangeTests : GameTest
{
    /// <summary>
    /// The card the first two tests try to buy. Its confirm dialog names a 100000 card, and the tab
    /// prices it at 120.000.
    /// </summary>
    const string Card = "ui_exchange/ui[0]/parentTheCao/GiftItem(Clone)/uiMenhGia/parent/AmountItem(Clone)#3";
    /// <summary>
    /// The scroll view the history pages load into. In scroll commands, a vertical position of 1 is
    /// the top and 0 is the bottom.
    /// </summary>
    const string History = "ui_exchange/ui[2]/scrHistory";
    /// <summary>
    /// Path prefixes of the two forms under the IP-to-XU window; each is joined with a field name.
    /// </summary>
    const string User = "ui_exchange_ip_to_xu/ExchangeIpToUser/", Xu = "ui_exchange_ip_to_xu/ExchangeIpToXu/";

    /// <summary>Logs in until the hall's buttons show (the feature string opens them).</summary>
    internal static void Hall()
    {
        LogIn();
        // Waiting for the exchange button, not just the user name, means the hall has applied the
        // feature string, so later clicks on its slots find their objects.
        Shows("btnExchange [button]", "HallView");
    }

    static void OpenExchange()
    {
        Hall();
        Do("click HallView/slot_btnExchange/btnExchange");
        // The card price label shows that the card tab has filled.
        Shows("txtAmountCard \"100.000\"", "ui_exchange");
        Do("wait 0.1");   // the new items start
    }

    [Fact]
    public void ConfirmedCardShowsItsPinAndChargesTheBalance()
    {
        OpenExchange();
        // The 100.000 card costs 120.000 IP, so the later balance check expects 1.000.000 −
        // 120.000 = 880.000.
        Assert.Contains("txtAmount \"120.000\"", Show("ui_exchange"));
        Do("click " + Card);
        Shows("content \"Bạn có muốn đổi thẻ Viettel 100000 không?\"", "ui_dialog");
        Do("click ui_dialog/btnOk");
        Shows("Bạn đã đổi thẻ thành công!", "ui_dialog");
        // The success dialog must show the pin the server stored as alice's newest exchange. It is
        // read from the store, so no fixed pin is needed.
        Assert.Contains("\\nLoại thẻ cào: Viettel\\nPin: " + Server.Store.Find("alice").Exchanges[0]["card_pin"], Show("ui_dialog"));
        Shows("txtMoney \"880.000\"", "HallView/userInfo");
        Do("click ui_dialog/btnOk");
        // With replies held, switching to the items tab, away, and back sends two item-list
        // requests. Both replies then arrive after the lock drops.
        Stalled(() => Do("click ui_exchange/btnVatPham", "click ui_exchange/btnTheCao", "click ui_exchange/btnVatPham"));
        Shows("GiftItemExchange(Clone)#1 [button, not interactable]\n        txtName \"Xe máy\"", "ui_exchange");
        Do("wait 0.5");   // the second tap's reply adds no rows
        // Exactly two rows proves the later reply did not append a second copy of the list.
        Assert.Equal(2, Regex.Matches(Show("ui_exchange/ui[1]"), "GiftItemExchange").Count);
    }

    [Fact]
    public void TooLittleBalanceIsRefusedAndHistoryPagesUntilAnEmptyOne()
    {
        var alice = Server.Store.Find("alice");
        // 50.000 is below the 120.000 price, so the purchase below is refused.
        alice.Money = 50000;
        // Each entry is inserted at the front, so the list runs newest first: PIN6, the only
        // waiting one, down to PIN1.
        for (int i = 1; i <= 6; i++)
            alice.Exchanges.Insert(0, new JsonObject { ["created_time"] = "2024-06-0" + i + " 10:00:00", ["card_type"] = "Viettel",
                ["card_pin"] = "PIN" + i, ["card_amount"] = 10000, ["card_serial"] = "S" + i, ["status"] = i == 6 ? "waiting" : "confirm_success" });
        OpenExchange();
        Do("click " + Card, "click ui_dialog/btnOk");
        Shows("content \"Số dư không đủ để đổi thẻ này!\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "click ui_exchange/btnHistory");
        // Before any scroll, the first page reaches back to PIN2, and the waiting entry's type
        // carries the unconfirmed label.
        Shows("txtInfo \"Pin: PIN2", History);
        Assert.Contains("txtType \"Viettel (Chưa xác nhận)\"", Show(History));
        var log = new StringWriter();
        var console = System.Console.Out;
        // The server prints its request lines from its own threads. A synchronized writer collects
        // them so the page numbers asked for can be checked. The finally block restores the
        // console.
        System.Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            // The bottom twice before the reply asks for one page.
            Stalled(() => Do("scroll " + History + " 0 1", "scroll " + History + " 0 0", "scroll " + History + " 0 1", "scroll " + History + " 0 0"));
            Do("wait 0.5");
            // Two bottom scrolls while stalled must ask for only page 2.
            Assert.DoesNotContain("page=3", log.ToString());
            // Each pass scrolls to the top, then the bottom, then waits. The first pass asks for
            // page 3, which comes back empty; the second pass must ask nothing.
            for (int i = 0; i < 2; i++) Do("scroll " + History + " 0 1", "scroll " + History + " 0 0", "wait 0.5");
        }
        finally { System.Console.SetOut(console); }
        Assert.Equal(6, Regex.Matches(Show(History), "HistoryItem").Count);
        Assert.Contains("page=3", log.ToString());
        // Six rows in all, page 3 asked and page 4 never: the empty page ends the paging.
        Assert.DoesNotContain("page=4", log.ToString());
    }

    /// <summary>
    /// Reads the captcha shown beside the input by taking its first quoted value, so the test types
    /// what the screen displays.
    /// </summary>
    static string Code() => Regex.Match(Show(User + "inputCapchar1"), "\"(.+)\"").Groups[1].Value;

    static void OpenTransfer()
    {
        Hall();
        Do("click HallView/slot_btnRecharge/btnRecharge", "click ui_recharge/btnTransfer");
        // The 2% fee label marks the transfer form as ready.
        Shows("lblFee \"Phí giao dịch(2%): \"", User);
    }

    [Fact]
    public void TransferMovesTheMoneyAndRefreshesTheForm()
    {
        OpenTransfer();
        Shows("txtmyMoney \"1.000.000\"", "ui_MiniGame_TaiXiu/bgGame/txtmyMoney");
        Do("type " + User + "inputUsername bob", "type " + User + "inputUsernameAgain bob", "type " + User + "inputAmoutMoney 50000");
        // 50000 at 2% gives a fee of 1.000, so 49.000 reaches the receiver.
        Assert.Contains("txtFee \"1.000\"\n  txtIPAgain \"49.000\"", Show(User));
        Do("type " + User + "inputCapchar " + Code(), "click " + User + "btnOk");
        Shows("content \"Chuyển thành công 49000 IP cho bob\"", "ui_dialog");
        // bob goes from 500.000 to 549.000. alice pays the whole 50.000, so every balance label of
        // hers must read 950.000, including the mini game's.
        Assert.Equal(549000, Server.Store.Find("bob").Money);
        // After success the form resets: the balance refreshes, fee and received amount return to
        // 0, and the amount input empties.
        Assert.Contains("txtIP \"950.000\"\n  txtFee \"0\"\n  txtIPAgain \"0\"", Show(User));
        Assert.Contains("inputAmoutMoney [input \"\"]", Show(User));
        Assert.Contains("txtMoney \"950.000\"", Show("HallView/userInfo"));
        Assert.Contains("txtmyMoney \"950.000\"", Show("ui_MiniGame_TaiXiu/bgGame/txtmyMoney"));
    }

    [Fact]
    public void EachTransferCheckShowsItsMessage()
    {
        OpenTransfer();
        // Types the given fields, presses OK, waits for the message and dismisses it. Fields keep
        // their typed values between calls, so each call changes one input and leaves the earlier
        // ones standing.
        void Refused(string message, params string[] typed)
        {
            foreach (var t in typed) Do("type " + User + t);
            Do("click " + User + "btnOk");
            Shows("content \"" + message + "\"", "ui_dialog");
            Do("click ui_dialog/btnOk");
        }
        // The checks fire in form order, so each step fixes the previous fault and exposes the
        // next.
        Refused("Username người nhận không được để trống!");
        Refused("Chưa nhập lại Username người nhận!", "inputUsername bob");
        Refused("Username không khớp!", "inputUsernameAgain bo");
        Refused("Hãy nhập số tiền cần chuyển!", "inputUsernameAgain bob");
        // 1.001.000 exceeds alice's 1.000.000.
        Refused("Số dư IP không đủ!", "inputAmoutMoney 1001000");
        // 25500 is not a multiple of 1000.
        Refused("Số IP cần chuyển phải là bội số của 1000 (1000 IP, 10.000 IP,...)", "inputAmoutMoney 25500");
        // 25000 passes, but the lowercased captcha is refused.
        Refused("Mã xác nhận chưa đúng!", "inputAmoutMoney 25000", "inputCapchar " + Code().ToLower());
        // No refused attempt moved any money.
        Assert.Equal(500000, Server.Store.Find("bob").Money);
    }

    [Fact]
    public void SliderTierExchangesIpToXu()
    {
        Hall();
        Do("click HallView/slot_btnRecharge/btnRecharge", "click ui_recharge/btnNapXu");
        Shows("outputXu [input \"\"] \"5K\"", Xu);
        // Slider step 2 selects 50.000 IP, worth 25K XU.
        Do("slide " + Xu + "sldMoneyValue/sldMoney 2");
        Assert.Contains("inputIP [input \"\"] \"50.000\"\n  outputXu [input \"\"] \"25K\"\n  txtIP \"1.000.000\"\n  sldMoneyValue \"50K\"", Show(Xu));
        Do("click " + Xu + "btnOk");
        Shows("content \"Đổi thành công 50000 IP được 25000 XU\"", "ui_dialog");
        // After the exchange the slider returns to 10K and the IP balance reads 1.000.000 − 50.000
        // = 950.000.
        Assert.Contains("txtIP \"950.000\"\n  sldMoneyValue \"10K\"", Show(Xu));
        // XU goes from 50.000 to 50.000 + 25.000 = 75.000.
        Assert.Contains("txtMoney \"950.000\"\n  txtXu \"75.000\"", Show("HallView/userInfo"));
    }
}
