/*
 * Registers the window prefabs with Resources, each under the name the game opens it by. Most
 * builders start from Build.View, which fills the view's engine-type fields. The builder then
 * arranges the objects: it moves controls under the panels the view switches between, deactivates
 * panels that start hidden, and assigns item templates. Each template field gets a count of 0, so
 * Build.Fields leaves it empty, and the builder sets it to a template made by Item, Build.Template
 * or Build.Asset. Window activates each view only after its builder has finished. Three names get
 * a placeholder panel that holds only a close button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window prefabs, registered under the names the code opens them by (UIManager.openWindow),
/// with their item templates and the values the Inspector would hold.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        Window("ui_event", Event);
        Window("ui_help", Help);
        Window("ui_mail", Mail);
        Window("ui_buddy", Buddy);
        Window("ui_exchange", Exchange);
        Window(UIName.UI_EXCHANGE_IP_TO_XU, Transfer);
        Window("ui_recharge", Recharge);
        Window("ui_recharge_card", RechargeCard);
        Window("ui_recharge_giftcode", () => Build.View<RechargeGiftcodeView>("ui_recharge_giftcode"));
        Window("ui_recharge_sms", RechargeSms);
        Window("ui_recharge_inapp", RechargeInApp);
        Window("ui_top", Top);
        Window("ui_profile", Profile);
        Window("ui_server_list", ServerList);
        Window("ui_search_room", () => Build.View<AdvanceSearchView>("ui_search_room"));
        Window(UIName.UI_CREATE_ROOM, CreateRoom);
        Window(InviteView.UI_INVITE, Invite);
        Window("ui_MiniGame_TaiXiu", TaiXiu);
        Window("ui_top_taixiu", TopTaiXiu);
        Window("ui_history_taixiu", HistoryTaiXiu);
        Window(UIManager.UI_DIALOG, Dialog);
        Window(UIManager.UI_LOADING, Waiting);
        // Each pass of foreach has its own name variable, so each placeholder builder closes over
        // its own window name.
        foreach (var name in new[] { "ui_setting", "ui_forget_pass", "ui_invite_friend" })
            Resources.Register(name, () => Placeholder(name));
    }

    /// <summary>Registers a window whose builder returns its view (inactive while built); the prefab is active.</summary>
    static void Window(string name, Func<Component> build)
    {
        Resources.Register(name, () =>
        {
            // The returned component is either the view itself or, for Waiting and Transfer, the
            // Transform of an inactive root. Both are inactive until this point, so the view wakes
            // only after its builder has finished wiring it.
            var go = build().gameObject;
            go.SetActive(true);
            return go;
        });
    }

    /// <summary>An item template: a Button (with its Image) carrying T, T's fields built; setup sets the rest.</summary>
    public static GameObject Item<T>(string name, Action<T> setup = null, params (string field, int count)[] counts) where T : Component
    {
        // Adds the Image and Button to the template's own object before setup runs, so setup can
        // use them. Clicks on an item land on the same object that carries T.
        return Build.Template<T>(name, item =>
        {
            item.gameObject.AddComponent<Image>();
            item.gameObject.AddComponent<Button>();
            setup?.Invoke(item);
        }, counts);
    }

    /// <summary>A window whose content the code does not hold: a blank panel with a close button.</summary>
    static GameObject Placeholder(string name)
    {
        var go = Build.Obj(name, null, typeof(Image));
        // The listener captures this window's name, so each placeholder closes only itself.
        Build.Click(Build.Ui<Button>("btnClose", go.transform), () => UIManager.Instance.closeWindow(name, true));
        return go;
    }

    static Component Dialog() => Build.View<DialogView>(UIManager.UI_DIALOG);

    /// <summary>The waiting indicator: a panel whose child Loading has a spinner and a text.</summary>
    static Component Waiting()
    {
        // The root stays inactive while Loading is built, and the Loading child is marked active.
        // Window then activates the root, and Loading wakes with it.
        var root = Build.Obj(UIManager.UI_LOADING, null, typeof(Image));
        root.SetActive(false);
        Build.View<Loading>("Loading", root.transform).gameObject.SetActive(true);
        return root.transform;
    }

    static Component Event()
    {
        // A count of 0 leaves eventItemPrefab empty until the template is assigned below.
        var v = Build.View<EventView>("ui_event", null, ("eventItemPrefab", 0));
        Build.Under(v.ui_list_event, v.content, v.loading);
        // The event's body text sits in the "content" child that Build.Ui gives a ScrollRect, with
        // the subject text beside the scroll view.
        var detail = Build.Ui<ScrollRect>("NoiDungEvent", v.ui_content_event.transform);
        Build.Under(v.ui_content_event, v.txtSubjectEvent);
        Build.Under(detail.transform.Find("content"), v.txtContentEvent);
        // The detail panel starts hidden; the list panel stays visible.
        v.ui_content_event.SetActive(false);
        v.eventItemPrefab = Item<EventItem>("EventItem", it =>
        {
            // Each event item's type image sits under objState, which starts hidden.
            Build.Under(it.objState, it.imageType);
            it.objState.SetActive(false);
        });
        return v;
    }

    static Component Help()
    {
        var v = Build.View<HelpView>("ui_help", null, ("helpItemPrefab", 0));
        Build.Under(v.btnShowHelp, v.imgDuocChon);
        Build.Under(v.uiHelp, v.scr, v.loading);
        Build.Under(v.scr.transform.Find("content"), v.uiListHelp);
        // This ScrollRect is added to an existing object, so it has no "content" child, unlike one
        // made by Build.Ui.
        v.uiContentHelp.AddComponent<ScrollRect>();
        Build.Under(v.uiContentHelp, v.txtContentHelp, v.txtSubjectHelp, v.btnThoat);
        Build.Under(v.uiContact, v.txtContact);
        Build.Under(v.uiFeedback, v.inputTitle, v.inputConten, v.btnSendFieldBack);
        // Added after the title, body and send controls were moved under uiFeedback.
        v.uiFeedback.AddComponent<FeebBackView>();
        // Of the help panels, only uiHelp (the list) starts visible.
        v.uiContentHelp.SetActive(false);
        v.uiContact.SetActive(false);
        v.uiFeedback.SetActive(false);
        v.helpItemPrefab = Item<HelpItem>("HelpItem");
        return v;
    }

    static Component Mail()
    {
        // ui gets three panels, filled below with the incoming list, the outgoing list and the
        // compose form.
        var v = Build.View<MessageView>("ui_mail", null, ("ui", 3), ("messageItemPrefab", 0));
        // A null action only sets the button's label.
        Build.Click(v.panelThuDen, null, "Thư đến");
        Build.Click(v.panelThuDi, null, "Thư đi");
        Build.Click(v.panelGuiThu, null, "Gửi thư");
        // currentButton gets a Text child and is then moved under panelThuDen.
        Build.Obj("Text", v.currentButton.transform, typeof(Text));
        Build.Under(v.panelThuDen, v.currentButton);
        Build.Under(v.ui[0], v.objAllOnGoingMessage, v.loading);
        Build.Under(v.ui[1], v.objAllOutGoingMessage);
        Build.Under(v.ui[2], v.input_to_user, v.btnSearchFriend, v.input_subject, v.input_content, v.btnSend, v.btnXoa, v.btnHuongDan);
        // Only ui[0] starts visible, and the btnHuongDan button starts hidden.
        v.btnHuongDan.gameObject.SetActive(false);
        v.ui[1].SetActive(false);
        v.ui[2].SetActive(false);
        v.messageItemPrefab = Item<MessageItem>("MessageItem", it =>
        {
            Build.Under(it.objContent, it.txtContent);
            it.objContent.SetActive(false);
            // Each message item starts with its content and its unread marker hidden.
            it.objUnread.SetActive(false);
        });
        return v;
    }

    static Component Buddy()
    {
        var v = Build.View<BuddyView>("ui_buddy", null, ("buddyItem", 0));
        // btnDuocChon gets a Text child and sits on btnGetAllFriend.
        Build.Obj("Text", v.btnDuocChon.transform, typeof(Text));
        Build.Under(v.btnGetAllFriend, v.btnDuocChon);
        Build.Under(v.uiListFriend, v.gvFriend, v.inputSearch, v.btnSearch, v.btnCloseSearch);
        Build.Under(v.uiListRequest, v.gvRequestFriend);
        Build.Under(v.uiRequestFriend, v.inputUserName, v.btnSendRequest, v.btnCloseUiRequestFriend);
        // Only the friend list panel starts visible, and the close-search button starts hidden.
        v.uiListRequest.SetActive(false);
        v.uiRequestFriend.SetActive(false);
        v.btnCloseSearch.gameObject.SetActive(false);
        v.buddyItem = Item<BuddyItem>("BuddyItem");
        return v;
    }

    static Component Exchange()
    {
        // Three panels, and three template fields that are filled below.
        var v = Build.View<GiftView>("ui_exchange", null, ("ui", 3), ("giftItemPrefab", 0), ("itemExchangePrefab", 0), ("itemHistoryPrefab", 0));
        Build.Click(v.btnTheCao, null, "Thẻ cào");
        Build.Click(v.btnVatPham, null, "Vật phẩm");
        Build.Obj("Text", v.currentButton.transform, typeof(Text));
        Build.Under(v.btnTheCao, v.currentButton);
        Build.Under(v.ui[0], v.parentTheCao);
        Build.Under(v.ui[1], v.parentVatPham);
        Build.Under(v.ui[2], v.scrHistory, v.btnCloseHistory);
        Build.Under(v.scrHistory.transform.Find("content"), v.parentHistory);
        v.ui[1].SetActive(false);
        v.ui[2].SetActive(false);
        v.giftItemPrefab = Item<GiftItem>("GiftItem", it =>
        {
            // The GiftItem template keeps its own template field, left empty by the count of 0.
            // Its setup fills it with a separate AmountItem template, whose items are placed under
            // uiMenhGia's parent object.
            Build.Under(it.uiMenhGia, it.parent);
            it.uiMenhGia.SetActive(false);
            it.itemPrefab = Item<AmountMobileCardItem>("AmountItem");
        }, ("itemPrefab", 0));
        v.itemExchangePrefab = Item<HallItem>("GiftItemExchange");
        // Build.Template adds no Image or Button, unlike Item.
        v.itemHistoryPrefab = Build.Template<HistoryItem>("HistoryItem");
        return v;
    }

    /// <summary>Transfer (ExchangeIpToUser) and IP to XU (ExchangeIpToXu) panels in one window.</summary>
    static Component Transfer()
    {
        // A plain root holding a close button and the two exchange panels, each built inactive and
        // then activated inside it.
        var root = Build.Obj(UIName.UI_EXCHANGE_IP_TO_XU, null, typeof(Image));
        root.SetActive(false);
        Build.Click(Build.Ui<Button>("btnClose", root.transform), () => UIManager.Instance.closeWindow(UIName.UI_EXCHANGE_IP_TO_XU, true));
        Build.View<ExchangeIpToUser>("ExchangeIpToUser", root.transform).gameObject.SetActive(true);
        var xu = Build.View<ExchangeIpToXu>("ExchangeIpToXu", root.transform);
        // The value text is made first, and sldMoney is then moved under it.
        var value = Build.Ui<Text>("sldMoneyValue", xu.transform);
        Build.Under(value, xu.sldMoney);
        // wholeNumbers is set before the panel is activated, so ExchangeIpToXu wakes with it
        // already set.
        xu.sldMoney.wholeNumbers = true;
        xu.gameObject.SetActive(true);
        return root.transform;
    }

    static Component Recharge()
    {
        var v = Build.View<RechargeView>("ui_recharge");
        // Both buttons open the transfer window.
        foreach (var b in new[] { v.btnNapXu, v.btnTransfer })
            Build.Click(b, () => UIManager.Instance.openWindow(UIName.UI_EXCHANGE_IP_TO_XU));
        var types = Build.Obj("listType", v.transform);
        // Four recharge types, added to listType in this order: card, sms, giftcode, inapp.
        foreach (var (id, window) in new[] { ("card", "ui_recharge_card"), ("sms", "ui_recharge_sms"),
                                             ("giftcode", "ui_recharge_giftcode"), ("inapp", "ui_recharge_inapp") })
        {
            // Each type is a Button carrying a RechargeTypeItem. rechargeView holds the window
            // name registered for that type.
            var item = Build.Ui<Button>(id, types.transform).gameObject.AddComponent<RechargeTypeItem>();
            item.rechargeId = id;
            item.rechargeView = window;
            // Every type item starts inactive.
            item.gameObject.SetActive(false);
            v.listType.Add(item);
        }
        return v;
    }

    static Component RechargeCard()
    {
        var v = Build.View<RechargeCardView>("ui_recharge_card", null, ("cardObject", 0));
        // txtSerial is moved into a new "serial" object under the view.
        Build.Under(Build.Obj("serial", v.transform), v.txtSerial);
        v.grid.AddComponent<GridLayoutGroup>();
        // The card item's title text sits on its image.
        v.cardObject = Item<RechargeCardItem>("CardItem", it => Build.Under(it.img, it.txtTitle));
        return v;
    }

    static Component RechargeSms()
    {
        var v = Build.View<RechargeSMSView>("ui_recharge_sms", null, ("smsItem", 0), ("mobileTypeItem", 0));
        // Both mobile-type objects sit in the dialog, which starts hidden like txtCuPhap.
        Build.Under(v.dialog, v.mobileTypeH1, v.mobileTypeH2);
        v.dialog.SetActive(false);
        v.txtCuPhap.gameObject.SetActive(false);
        v.smsItem = Item<RechargeSMSItem>("SmsItem");
        v.mobileTypeItem = Item<RechargeMobileTypeItem>("MobileTypeItem");
        return v;
    }

    static Component RechargeInApp()
    {
        var v = Build.View<RechargeIAPView>("ui_recharge_inapp", null, ("iapItem", 0));
        v.iapItem = Item<RechargeIAPItem>("IapItem");
        return v;
    }

    static Component Top()
    {
        // Three tabs, each with a button, a panel and a grid. itemPrefab is filled below.
        var v = Build.View<TopView>("ui_top", null, ("lstButton", 3), ("lstPanel", 3), ("lstGrid", 3), ("itemPrefab", 0));
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is shared by every pass, so tab keeps each button's own index.
            int tab = i;
            // A tab shows its panel in the open window (a closure here would reach the prefab's panels).
            Build.Click(v.lstButton[i], () =>
            {
                // GameObject.Find returns only an active object named "ui_top", so a click works
                // while that window is open.
                var top = GameObject.Find("ui_top").GetComponent<TopView>();
                for (int j = 0; j < top.lstPanel.Count; j++) top.lstPanel[j].SetActive(j == tab);
            }, i == 0 ? "Tốp triệu phú" : null);
            Build.Under(v.lstPanel[i], v.lstGrid[i]);
            // Every grid gets a layout and an AutoResizeItemInScrollview set to 420 by 60.
            v.lstGrid[i].gameObject.AddComponent<GridLayoutGroup>();
            var resize = v.lstGrid[i].gameObject.AddComponent<AutoResizeItemInScrollview>();
            resize.resizeSize = true;
            resize.widthSize = 420;
            resize.heightSize = 60;
            // Of the three panels, only lstPanel[1] starts active.
            if (i != 1) v.lstPanel[i].SetActive(false);
        }
        v.itemPrefab = Build.Template<TopItem>("TopItem");
        return v;
    }

    static Component Profile()
    {
        var v = Build.View<ProfileView>("ui_profile", null, ("btnTab", 2), ("tabs", 2), ("avatarItem", 0));
        // The avatar is moved under a Mask object.
        Build.Under(Build.Obj("avatarMask", v.transform, typeof(Mask)), v.avatar);
        // tabs[0] holds the account details and send buttons; tabs[1] holds the avatar grid and
        // the two image-picking buttons.
        Build.Under(v.tabs[0], v.txtMoney, v.txtExp, v.txtLevel, v.txtEmail, v.txtPhone, v.txtVip, v.txtCuPhap, v.btnSendMail, v.btnSendSMS);
        Build.Under(v.tabs[1], v.gridAvatar, v.btnPickImageFromAlbum, v.btnPickImgFromCamera);
        v.gridAvatar.AddComponent<GridLayoutGroup>();
        // Each avatar item starts with its selection marker hidden.
        v.avatarItem = Item<AvatarItem>("AvatarItem", it => it.imgSelect.SetActive(false));
        return v;
    }

    static Component ServerList()
    {
        var v = Build.View<ServerGameView>("ui_server_list", null, ("serverItemPrefab", 0));
        // Each server item starts with imgSelected hidden.
        v.serverItemPrefab = Item<ServerGameItem>("ServerItem", it => it.imgSelected.gameObject.SetActive(false));
        return v;
    }

    static Component CreateRoom()
    {
        var v = Build.View<LobbyCreateView>("ui_create_room");
        v.sliderBet.wholeNumbers = true;
        // kieuChoi is a ToggleGroup. TgChuong and a second toggle made here share that group, and
        // TgChuong starts on.
        Build.Under(v.kieuChoi, v.TgChuong);
        var other = Build.Ui<Toggle>("TgKhongChuong", v.kieuChoi.transform);
        v.TgChuong.group = other.group = v.kieuChoi;
        v.TgChuong.isOn = true;
        return v;
    }

    static Component Invite()
    {
        var v = Build.View<InviteView>(InviteView.UI_INVITE, null, ("itemPrefab", 0));
        v.itemPrefab = Item<InviteItem>("InviteItem", it =>
        {
            // Each invite item's own Image is disabled. Its avatar is placed under a Mask.
            it.GetComponent<Image>().enabled = false;
            Build.Under(Build.Obj("avatarMask", it.transform, typeof(Mask)), it.ImgAvatar);
        });
        return v;
    }

    static Component TaiXiu()
    {
        // Three dice and eight chip buttons.
        var v = Build.View<MiniGameTaiXiuView>("ui_MiniGame_TaiXiu", null, ("lstDice3D", 3), ("lstBtnMoney", 8));
        var all = v.transform;
        // Everything shows inside bgGame, which OnClose scales to zero and OpentMiniGameTaiXiu back to one.
        foreach (Transform child in all)
            if (child != v.bgGame) child.SetParent(v.bgGame, false);
        // btnYes and btnNo sit in the input panel, and the input panel and the help panel both
        // start hidden.
        Build.Under(v.inputField, v.btnYes, v.btnNo);
        v.inputField.SetActive(false);
        Build.Under(v.objHelp, v.btnCloseHelp);
        v.objHelp.SetActive(false);
        Build.Obj("Text", v.objGameState.transform, typeof(Text));
        // Extra child images start hidden, as do imgTai and imgXiu.
        Build.Obj("Image", v.btnNapThe.transform, typeof(Image)).SetActive(false);
        Build.Obj("Image", v.imgCurrency.transform, typeof(Image)).SetActive(false);
        v.imgTai.gameObject.SetActive(false);
        v.imgXiu.gameObject.SetActive(false);
        // The result grid sits in the results scroll view's "content" child.
        Build.Under(v.scrResults.transform.Find("content"), v.gridResult);
        foreach (var result in new[] { v.imgResultTai, v.imgResultXiu })
        {
            // Each result marker gets a hidden "current" image, and the marker itself starts
            // hidden.
            Build.Obj("current", result.transform, typeof(Image)).SetActive(false);
            result.gameObject.SetActive(false);
        }
        var chips = Build.Obj("chips", v.bgGame);
        foreach (var chip in v.lstBtnMoney)
        {
            Build.Under(chips, chip);
            // Each chip is moved into the chips object and gets a BtnMoneyScripts whose txtMoney
            // is the chip's own "Text" label.
            chip.gameObject.AddComponent<BtnMoneyScripts>().txtMoney = Build.Label(chip);
        }
        // The chips container starts hidden.
        chips.SetActive(false);
        return v;
    }

    static Component TopTaiXiu()
    {
        var v = Build.View<TopTaiXiuView>("ui_top_taixiu", null, ("itemPrefab", 0));
        // This TopItem template is a separate asset from the one the ui_top window uses.
        v.itemPrefab = Build.Template<TopItem>("TopItem");
        return v;
    }

    static Component HistoryTaiXiu()
    {
        var v = Build.View<HistoryTaiXiuView>("ui_history_taixiu", null, ("itemPrefab", 0));
        // Each history row is a plain object with six Text columns, named in column order. It has
        // no Image or Button.
        v.itemPrefab = Build.Asset(() =>
        {
            var row = Build.Obj("Item");
            foreach (var column in new[] { "number", "time", "sides", "result", "stakes", "win" })
                Build.Obj(column, row.transform, typeof(Text));
            return row;
        });
        return v;
    }
}
