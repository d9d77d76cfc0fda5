/*
 * Builds each scene in code and registers it with SceneManager by name. Every scene builder first
 * calls Framework, which makes GameManager, NetworkEngine and UIManager only when no GameManager
 * exists yet, so they are made once and kept across loads. A builder creates its view, places the
 * view's fields as children, wires buttons through Build.Click and activates the view last. Chat
 * and Part are shared helpers: Chat builds a ChatView for Hall and Lobby, and Part builds a child
 * component and stores it in the owner's named field by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built as Unity's scene files would hold them: "Login" (with the objects that live
/// across scenes), "Register", "Hall", "Lobby" and "Test" (the test script).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Login", Login);
        SceneManager.Register("Register", RegisterScene);
        SceneManager.Register("Hall", Hall);
        SceneManager.Register("Lobby", Lobby);
        // Test builds the framework too, then one object carrying the test component.
        SceneManager.Register("Test", () => { Framework(); Build.Obj("test", null, typeof(test)); });
    }

    /// <summary>The objects that live across scenes (they mark themselves DontDestroyOnLoad); made once.</summary>
    public static void Framework()
    {
        // GameManager stands for the whole framework: the other two were made in the same call, so
        // a second scene load adds nothing.
        if (Object.FindObjectOfType<GameManager>() != null) return;
        // The device's push service is not here: its token comes from PUSH_DEVICE_TOKEN (unset, none).
        Build.Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>().deviceToken =
            System.Environment.GetEnvironmentVariable("PUSH_DEVICE_TOKEN") ?? string.Empty;
        Build.Obj("NetworkEngine", null, typeof(NetworkEngine));
        Build.Obj("UIManager", null, typeof(UIManager));
    }

    public static void Login()
    {
        Framework();
        var v = Build.View<LoginView>("LoginView");
        Build.Under(v.panel_login, v.txtUserName, v.txtPassword, v.btnLogin, v.btnForgetPass, v.btnRegister,
            v.btnLoginFacebook, v.btnLoginFaceIOS, v.btnLoginGoogle);
        Build.Under(v.panel_register, v.txtReName, v.txtReEmail, v.txtRePass, v.txtReComPass, v.btnSendRegister, v.btnCancel);
        Build.Under(v.panel_login, v.effect1, v.effect2, v.effect3, v.imgVongXoay);
        v.panel_register.SetActive(false);
        v.btnLoginFaceIOS.gameObject.SetActive(false); // the iOS-only button
        // btnRegisterScene is made here and is not a LoginView field; it leaves for the separate
        // Register scene.
        Build.Click(Build.Ui<Button>("btnRegisterScene", v.transform), () => SceneManager.LoadScene("Register"));
        // The view is activated only after its children and panels are set up, so what runs on
        // activation sees the finished hierarchy.
        v.gameObject.SetActive(true);
    }

    static void RegisterScene()
    {
        Framework();
        Build.View<RegisterView>("RegisterView").gameObject.SetActive(true);
    }

    public static void Hall()
    {
        Framework();
        // hallItem and btnChonMiniGame are passed with 0 and are assigned below from templates
        // instead.
        var v = Build.View<HallView>("HallView", null, ("hallItem", 0), ("btnChonMiniGame", 0));
        // Each menu button sits in its own slot, which HallView shows or hides by the feature codes.
        foreach (var b in new[] { v.btnRecharge, v.btnMail, v.btnEvent, v.btnBonus, v.btnRank, v.btnExchange, v.btnBuddy })
            Build.Under(Build.Obj("slot_" + b.name, v.transform), b);
        // The drop-down menu (closed: y scale 0) holds server, settings and feedback; ShowHideButton opens it.
        v.menuHide.transform.localScale = new Vector3(1, 0, 1);
        // These get per-button slots too, but inside the drop-down rather than on the view.
        foreach (var b in new[] { v.btnSelectServer, v.btnSetting, v.btnFeedback })
            Build.Under(Build.Obj("slot_" + b.name, v.menuHide.transform), b);
        Build.Click(v.btnShowHideMenu, v.ShowHideButton);
        // The mail badge sits on the mail button with a Text child and starts hidden.
        Build.Under(v.btnMail, v.img_notification_mail);
        Build.Obj("Text", v.img_notification_mail.transform, typeof(Text));
        v.img_notification_mail.SetActive(false);

        // Hall tiles are laid out in a grid of 160 by 200 cells spaced 20 apart; ContentSizeFitter
        // and AutoResizeGridView go on the same object.
        var grid = v.gridParent.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(160, 200);
        grid.spacing = new Vector2(20, 20);
        v.gridParent.AddComponent<ContentSizeFitter>();
        var resize = v.gridParent.AddComponent<AutoResizeGridView>();
        resize.resizeSpace = true;
        resize.so_luong_toi_da_xuat_hien = 6;
        v.hallItem = Prefabs.Item<HallItem>("HallItem");
        // The mini-game button looks up ui_MiniGame_TaiXiu at each tap; when that object or its
        // MiniGameTaiXiuView is absent, the tap does nothing.
        v.btnChonMiniGame = Build.Asset(() =>
        {
            var go = Build.Obj("BtnChonGame");
            Build.Click(Build.Ui<Button>("Button", go.transform), () =>
                GameObject.Find("ui_MiniGame_TaiXiu")?.GetComponent<MiniGameTaiXiuView>()?.OpentMiniGameTaiXiu());
            return go;
        });

        // userInfo is built under the view and stored in HallView.userInfo; the Image and Button
        // added to it make the whole panel a tap target that opens the profile.
        var user = Part<UserInfoView>(v, "userInfo");
        user.gameObject.AddComponent<Image>();
        Build.Click(user.gameObject.AddComponent<Button>(), user.ShowProfile);

        // The chat is made at the root, not under the view, and btnChat shows it again once it has
        // been hidden.
        var chat = Chat(null);
        Build.Click(Build.Ui<Button>("btnChat", v.transform), () => chat.gameObject.SetActive(true));
        v.gameObject.SetActive(true);
        chat.gameObject.SetActive(true);

        // The running text sits under a background with its own Image and Button, starting 600
        // units to its right; the background stays hidden while the view itself is active.
        var running = Build.View<RunningMessageView>("RunningMessageView");
        running.background.AddComponent<Image>();
        running.background.AddComponent<Button>();
        Build.Under(running.background, running.txtRunning);
        running.txtRunning.AddComponent<Text>();
        running.txtRunning.transform.localPosition = new Vector3(600, 0, 0);
        running.background.SetActive(false);
        running.gameObject.SetActive(true);

        Build.Obj("repotter", null, typeof(repotter));
        Build.Obj("DragDrop", null, typeof(Image), typeof(DragDrop));
    }

    /// <summary>A chat panel (ChatView) with its template phrase buttons, inactive until the caller activates it.</summary>
    public static ChatView Chat(Transform parent)
    {
        // Eight template buttons are requested; the loop below labels each one from
        // template_chats, which must hold at least as many phrases or the indexing throws.
        var chat = Build.View<ChatView>("ChatView", parent, ("btn_template_chats", 8));
        chat.player_views = new PlayerViewBase[0];
        // Find returns null when the scroll view has no child named content.
        Build.Under(chat.scr.transform.Find("content"), chat.txt_chat_content);
        // template_chats is private to ChatView, so it is read by reflection; if it is renamed
        // there, GetField returns null and this line throws.
        var phrases = (string[])typeof(ChatView).GetField("template_chats", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chat);
        for (int i = 0; i < chat.btn_template_chats.Length; i++)
        {
            // b is declared inside the loop, so each click lambda keeps its own button; phrases[i]
            // is read now, not at click time.
            var b = chat.btn_template_chats[i];
            Build.Click(b, () => chat.OnSendTemplateChat(b), phrases[i]);
        }
        return chat;
    }

    public static void Lobby()
    {
        Framework();
        var v = Build.View<LobbyView>("LobbyView", null, ("roomItem", 0));
        Build.Under(v.panelRooms, v.gridRooms, v.btnCreate, v.btnSearch, v.btnQuickPlay);
        Build.Under(v.panelRoom, v.txtRoomName, v.btnChat, v.btnInvite, v.btnLeave);
        // Room rows are built from a template of a bare RoomItem button.
        v.roomItem = Build.Asset(() => Build.Ui<Button>("RoomItem", null).gameObject);
        // Eight seats, each a PlayerViewBase named seats[i] under panelRoom, with a PlayerChatView
        // bubble stored in its chatView.
        v.seats = new PlayerViewBase[8];
        for (int i = 0; i < v.seats.Length; i++)
        {
            var seat = Build.View<PlayerViewBase>("seats[" + i + "]", v.panelRoom.transform);
            var bubble = Build.View<PlayerChatView>("chatView", seat.transform);
            bubble.gameObject.SetActive(true);
            seat.chatView = bubble;
            seat.gameObject.SetActive(true);
            v.seats[i] = seat;
        }
        // The lobby's chat is also built at the root and kept in v.chat.
        v.chat = Chat(null);
        v.gameObject.SetActive(true);
        v.chat.gameObject.SetActive(true);
    }

    /// <summary>Builds owner's field (a game component type) as a child object named after it, fields filled.</summary>
    public static T Part<T>(Component owner, string field, Transform parent = null) where T : Component
    {
        // The child object is named after the field and goes under parent, or under the owner when
        // parent is null.
        var part = Build.View<T>(field, parent ?? owner.transform);
        // GetField finds only a public field of that name; when none exists it returns null and
        // SetValue throws, and the part must be assignable to the field's type.
        owner.GetType().GetField(field).SetValue(owner, part);
        part.gameObject.SetActive(true);
        return part;
    }
}
