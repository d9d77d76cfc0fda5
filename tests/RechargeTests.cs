/*
 * Opens the recharge window from the hall and checks each payment method. The tests cover the
 * method list, feature flags and the server's rate, card top-up with its client and server
 * refusals, gift codes, SMS packages per carrier, and a failed in-app purchase. Tests that need
 * different choices change Server.Store.Data before Open, so the client receives the changed data.
 * Success is read from the money shown in the hall.
 */
using System;
using System.IO;
using UnityEngine.UI;
using Xunit;

/// <summary>Recharge: the payment methods, card, gift code, SMS and in-app windows.</summary>
public class RechargeTests : GameTest
{
    const string Card = "ui_recharge_card/";

    /// <summary>
    /// item is the name of a child of listType; with null the window stays on its first method.
    /// </summary>
    static void Open(string item = null)
    {
        ExchangeTests.Hall();
        Do("click HallView/slot_btnRecharge/btnRecharge");
        // Waits until the method list has its card entry, which means the window has been filled.
        Shows("listType\n    card [button]", "ui_recharge");
        // The waits before and after the click give the list and the chosen method's window time
        // to appear.
        if (item != null) Do("wait 0.1", "click ui_recharge/listType/" + item, "wait 0.3");
    }

    [Fact]
    public void PaymentMethodsShowTheirItemsAndTransferOpensItsWindow()
    {
        Open();
        Assert.Contains("btnNapXu [button]\n  btnTransfer [button]", Show("ui_recharge"));
        Assert.Contains("sms [button]\n    giftcode [button]\n    inapp [button]", Show("ui_recharge"));
        Do("click ui_recharge/btnTransfer");
        Shows("ExchangeIpToUser", "ui_exchange_ip_to_xu");
    }

    [Fact]
    public void FeatureFlagsAndMethodsHideItemsAndTheCardRateIsTheServers()
    {
        Server.Store.Data["features"] = "nt dt hi 01";
        // The rate reaches the label unchanged: 100 VND × 1.5 = 150 IP, shown as "1:1.5".
        Server.Store.Data["paymentMethods"][0]["exchange_rate"] = 1.5;
        // Drops the second method; the check below shows only card and inapp remaining in the
        // list.
        Server.Store.Data["paymentMethods"].AsArray().RemoveAt(1);
        Open("card");
        Assert.Contains("btnNapIP [button]\n  btnClose[0] [button]\n  listType\n    card [button]\n    inapp [button]\n", Show("ui_recharge"));
        Shows("lblTyle \"Tỷ lệ nạp tiền 1:1.5 (100 VND = 150 IP)\"", Card);
    }

    [Fact]
    public void ChosenCardIsCharged()
    {
        Open("card");
        // Index 3 means at least four card types were loaded.
        Shows("CardItem(Clone)#3", Card + "grid");
        Do("wait 0.1", "click " + Card + "grid/CardItem(Clone)", "type " + Card + "txtNumber 111122223333",
            "type " + Card + "serial/txtSerial 10000000001", "click " + Card + "btnAccept");
        // The card adds 50.000 to the starting 1.000.000.
        Shows("txtMoney \"1.050.000\"", "HallView/userInfo");
    }

    [Fact]
    public void CardChecksAndTheServersRefusal()
    {
        Open("card");
        Shows("CardItem(Clone)#3", Card + "grid");
        Do("wait 0.1");
        // Runs the given steps, presses accept, expects the message in the dialog, then dismisses
        // it, so each call starts from a closed dialog. The "\\n" in the messages is a literal
        // backslash-n in the shown text.
        void Refused(string message, params string[] commands)
        {
            Do(commands);
            Do("click " + Card + "btnAccept");
            Shows("content \"" + message + "\"", "ui_dialog");
            Do("click ui_dialog/btnOk");
        }
        // No card type is chosen yet.
        Refused("Bạn chưa chọn loại thẻ!.\\n Vui lòng kiểm tra lại!");
        Refused("Dữ liệu nhập không được trống.\\n Vui lòng kiểm tra lại!", "click " + Card + "grid/CardItem(Clone)");
        // The number is filled but the serial is still empty.
        Refused("Dữ liệu nhập không được trống.\\n Vui lòng kiểm tra lại!", "type " + Card + "txtNumber 111122223333");
        // Every field is filled, so this refusal comes from the server for this serial.
        Refused("Thẻ không hợp lệ hoặc đã được sử dụng!", "type " + Card + "serial/txtSerial 10000000009");
        Do("click " + Card + "grid/CardItem(Clone)#3");   // "IP": no serial
        Assert.DoesNotContain("serial", Show(Card));
        // For the type without a serial, the server answers with the gift-code message.
        Refused("Mã quà tặng không đúng!");
        Server.Stop();   // no reply: the waiting ends with the connection error
        Refused("Kết nối tới máy chủ thất bại!");
        // The failure also closes the loading indicator.
        Assert.Null(Host.Find("ui_loading"));
    }

    [Fact]
    public void EmptyGiftCodeIsRefusedAndACodeIsCharged()
    {
        Open("giftcode");
        Do("click ui_recharge_giftcode/btnAccept");
        Shows("content \"Hãy nhập mã Giftcode!\"", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_recharge_giftcode/txtNumber QUATANG", "click ui_recharge_giftcode/btnAccept");
        // The gift code adds 20.000.
        Shows("txtMoney \"1.020.000\"", "HallView/userInfo");
    }

    [Fact]
    public void SmsCarrierPackagesByFeeAndTheMessage()
    {
        Open("sms");
        Shows("txtTitle \"KHÁC\"", "ui_recharge_sms/dialog");
        string viettel = null;
        // Carriers are split over two rows; the VIETTEL item's path is built from its index in
        // whichever row holds it.
        foreach (var row in new[] { "mobileTypeH1", "mobileTypeH2" })
        {
            var items = Host.Find("ui_recharge_sms/dialog/" + row).GetComponentsInChildren<RechargeMobileTypeItem>();
            int i = Array.FindIndex(items, x => x.txtTitle.text == "VIETTEL");
            // The first clone in a row has no suffix, later ones get "#" and their index.
            if (i >= 0) viettel = "ui_recharge_sms/dialog/" + row + "/MobileTypeItem(Clone)" + (i > 0 ? "#" + i : "");
        }
        Do("wait 0.1", "click " + viettel);
        Shows("lblFee \"10.000 VND\"\n    lblGold \"8.000\"\n    lblCuPhap \"'VT NAP IP alice' gửi 8668\"", "ui_recharge_sms/grid");
        string list = Show("ui_recharge_sms/grid");
        // Packages are listed by rising fee.
        Assert.True(list.IndexOf("15.000 VND") < list.IndexOf("50.000 VND"), list);
        var log = new StringWriter();
        var console = Console.Out;
        // The console is swapped for a synchronized writer because other threads may write while
        // it is captured; finally restores it even if the click throws.
        Console.SetOut(TextWriter.Synchronized(log));
        try { Do("wait 0.1", "click ui_recharge_sms/grid/SmsItem(Clone)"); }
        finally { Console.SetOut(console); }
        Assert.Contains("SMS to 8668: VT NAP IP alice", log.ToString());
    }

    [Fact]
    public void InAppProductsAndAnUnpaidPurchase()
    {
        Open("inapp");
        Shows("txtTitle \"109.000 VND\"\n      txtDescription \"110.000\"", "ui_recharge_inapp");
        Do("wait 0.1", "click ui_recharge_inapp/grid/IapItem(Clone)#1");
        Shows("content \"Thanh toán không thành công!\"", "ui_dialog");
        // A failed purchase leaves no loading indicator behind.
        Assert.Null(Host.Find("ui_loading"));
    }
}
