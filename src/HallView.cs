/*
 * Drives the main hall screen. Awake registers HallMediator and asks the server for mini-game and
 * hall data only when GameManager's cached lists are empty; otherwise it builds from the cache. It
 * then runs AnCacNut, which hides ten feature buttons and sets the GameManager flags to true, and
 * HienEF, which reads the two-character feature string lstEF to turn buttons back on, clear flags
 * and rebuild lstOpenGameID. ShowBtMiniGame then follows those flags. KhoiTaoLaiEF repeats this
 * sequence and also re-applies game visibility. Start wires the buttons and the quit-confirm
 * handler, which OnDestroy unhooks along with the mediator.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HallView : MonoBehaviour
{
    /// <summary>
    /// Id used both to register HallMediator in Awake and to remove it in OnDestroy.
    /// </summary>
    private const uint MEDIATOR_ID = 2;
    private const uint NOTIFY_SHOW_EXIT_GAME = 6;
    private const uint NOTIFY_GET_HALL_BANNER = 22;
    private const byte REQ_GET_HALL_DATA = 1;
    private const byte REQ_OPEN_TAI_XIU = 2;
    private const byte REQ_GET_MINI_GAME = 18;

    public Button btnRecharge;
    public Button btnMail;
    public Button btnSelectServer;
    public Button btnQuit;
    public Button btnBonus;
    public Button btnEvent;
    public Button btnRank;
    public Button btnExchange;
    public Button btnBuddy;
    public Button btnFeedback;
    public Button btnSetting;
    public Button btnShowHideMenu;

    public GameObject gridParent;
    public GameObject img_notification_mail;
    public GameObject hallItem;
    public GameObject gobjExchange;
    public GameObject btnChonMiniGame;
    public GameObject anchorTop;
    public GameObject anchorBot;
    public GameObject anchorLeft;
    public GameObject anchorRight;
    public GameObject menuHide;

    public UserInfoView userInfo;
    public Banner banner;
    private bool isMenuShown = false;

    public Sprite oldBackground;
    public Image imgNameGame;
    public Image imgBackGround;

    private GameObject btnMini;

    /// <summary>
    /// Hall item clones keyed by game id; AddGame fills this and ShowGame shows or hides its
    /// entries.
    /// </summary>
    private IDictionary<int, GameObject> lstGame = new Dictionary<int, GameObject>();
    private static CallBackResponse cb;
    private static Dictionary<string, int> config = null;
    /// <summary>
    /// Lock taken by AnCacNut, HienEF, ShowBtMiniGame, GetNewEvent and ShowVongQuay. HienEF calls
    /// GetNewEvent while holding it, which works because a C# lock is re-entrant on the same
    /// thread.
    /// </summary>
    private object rowLock = new object();

    void Awake()
    {
        // An empty feature string is replaced by a built-in default before HienEF parses it.
        if (GameManager.Instance.lstEF.Equals(string.Empty))
        {
            GameManager.Instance.lstEF =
                "cdnc21cn18html130614nt01160704ctqtbbttcmphix031508wdsk1905hi02he231209";
        }

        Utility.ChangeFontInObject(gameObject);
        MVC.entrance.gate.Gate.instance.registerMediator(new HallMediator(this, MEDIATOR_ID));

        // With no cached mini-games the list is requested from the server; otherwise ShowVongQuay
        // runs at once on the cached list.
        if (GameManager.Instance.lstMiniGame.Count == 0)
        {
            NetworkEngine.SendExtentionRequest(new CommandRequest(REQ_GET_MINI_GAME));
        }
        else
        {
            ShowVongQuay();
        }
        if (GameManager.Instance.hallRooms.Count == 0)
        {
            NetworkEngine.SendExtentionRequest(new CommandRequest(REQ_GET_HALL_DATA));
        }
        else
        {
            // AddGame runs before HienEF rebuilds lstOpenGameID, so each item's first visibility
            // follows the previous list; ShowGame in KhoiTaoLaiEF applies the current one.
            foreach (var model in GameManager.Instance.hallRooms)
            {
                AddGame(model);
            }
        }

        // Order matters: AnCacNut hides buttons and sets the flags true, and HienEF only switches
        // features back on, so reversing them would leave every listed button hidden.
        AnCacNut();
        HienEF();
        ShowBtMiniGame();
    }

    /// <summary>
    /// Re-applies the feature string: hides and resets everything, yields once, then rebuilds
    /// features, game visibility, the mini-game button and the auto-opened mini-games.
    /// </summary>
    public IEnumerator KhoiTaoLaiEF()
    {
        AnCacNut();
        yield return new WaitForSeconds(0);
        HienEF();
        ShowGame();
        ShowBtMiniGame();
        ShowVongQuay();
    }

    private void ShowGame()
    {
        // Shows a hall item only when its game id is in lstOpenGameID as rebuilt by HienEF.
        foreach (int id in lstGame.Keys)
        {
            if (GameManager.Instance.lstOpenGameID.Contains(id))
            {
                lstGame[id].SetActive(true);
            }
            else
            {
                lstGame[id].SetActive(false);
            }
        }
    }

    private void AnCacNut()
    {
        // Puts every feature into its off state: the flags become true and the container (parent)
        // of each of the ten buttons is hidden. btnQuit and btnShowHideMenu are left untouched.
        lock (rowLock)
        {
            GameManager.Instance.adps = true;
            GameManager.Instance.arms = true;
            GameManager.Instance.adt = true;
            GameManager.Instance.at = true;
            GameManager.Instance.aitx = true;
            GameManager.Instance.ammg = true;
            GameManager.Instance.agc = true;
            GameManager.Instance.asoi = true;
            GameManager.Instance.alm = true;
            GameManager.Instance.ahe = true;
            btnRecharge.transform.parent.gameObject.SetActive(false);
            btnMail.transform.parent.gameObject.SetActive(false);
            btnEvent.transform.parent.gameObject.SetActive(false);
            btnFeedback.transform.parent.gameObject.SetActive(false);
            btnBuddy.transform.parent.gameObject.SetActive(false);
            btnBonus.transform.parent.gameObject.SetActive(false);
            btnSelectServer.transform.parent.gameObject.SetActive(false);
            btnSetting.transform.parent.gameObject.SetActive(false);
            btnRank.transform.parent.gameObject.SetActive(false);
            btnExchange.transform.parent.gameObject.SetActive(false);
        }
    }

    private void ShowBtMiniGame()
    {
        lock (rowLock)
        {
            // Looks the button up by name first so repeated calls reuse one instance; the prefab
            // is cloned and given that name only when none exists.
            GameObject gobjChonGame = GameObject.Find("BtnChonGame");
            GameObject newGObj = null;
            if (gobjChonGame == null)
            {
                newGObj = Instantiate(btnChonMiniGame);
                newGObj.name = "BtnChonGame";
            }

            // The Button child is cached on the first call and kept for later ones.
            if (btnMini == null)
            {
                if (newGObj != null)
                {
                    btnMini = newGObj.transform.FindChild("Button").gameObject;
                }
                else
                {
                    btnMini = gobjChonGame.transform.FindChild("Button").gameObject;
                }
            }


            // The button is visible only when HienEF found the chunk that clears ammg.
            if (GameManager.Instance.ammg)
            {
                if (btnMini != null)
                {
                    btnMini.SetActive(false);
                }
            }
            else
            {
                if (btnMini != null)
                {
                    btnMini.SetActive(true);
                }
            }
        }
    }

    private void GetNewEvent()
    {
        lock (rowLock)
        {
            // Runs only when the feature string cleared ahe and the event has not yet been
            // received in this GameManager.
            if (!GameManager.Instance.ahe)
            {
                if (!GameManager.Instance.isReceiveEvent)
                {
                    ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_NEW_EVENT, null, (isDone, response, json) =>
                    {
                        if (isDone)
                        {
                            // Set only on a successful reply, so a failed request is tried again
                            // the next time HienEF runs. The event window opens only when the
                            // reply contains ServerWeb.DATA.
                            GameManager.Instance.isReceiveEvent = true;
                            if (json.Contains(ServerWeb.DATA))
                            {
                                UIManager.Instance.openWindow("ui_event");
                            }
                        }
                    });
                }
            }
        }
    }

    public void ShowVongQuay()
    {
        lock (rowLock)
        {
            // Runs only while fromLogin is set. OnDestroy clears it, so a later hall instance does
            // not open these mini-games again unless something sets it.
            if (GameManager.Instance.fromLogin)
            {
                for (int i = 0; i < GameManager.Instance.lstMiniGame.Count; i++)
                {
                    // Game id 9 gets a room request only when it is open, not flagged isDaemonRoom
                    // and its window is not already in the scene. Game id 7 only needs to be open
                    // with no window present.
                    if (GameManager.Instance.lstMiniGame[i].gameId == 9 &&
                        GameManager.Instance.lstOpenGameID.Contains(9))
                    {
                        if (!GameManager.Instance.lstMiniGame[i].isDaemonRoom)
                        {
                            GameObject vqObject = GameObject.Find("ui_MiniGame_VongQuay");
                            if (vqObject == null)
                            {
                                NetworkEngine.SendExtentionRequest(
                                    new CreatNuoiGaRoomRequest(GameManager.Instance.lstMiniGame[i].gameId));
                            }
                        }
                    }
                    else if (GameManager.Instance.lstMiniGame[i].gameId == 7 &&
                             GameManager.Instance.lstOpenGameID.Contains(7))
                    {
                        GameObject taiXiuObject = GameObject.Find("ui_MiniGame_TaiXiu");
                        if (taiXiuObject == null)
                        {
                            NetworkEngine.SendExtentionRequest(new CommandRequest(REQ_OPEN_TAI_XIU,
                                GameManager.Instance.lstMiniGame[i].gameId));
                        }
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        // Guards against GameManager already being gone while objects are torn down.
        if (GameManager.Instance != null)
        {
            GameManager.Instance.fromLogin = false;
        }

        MVC.entrance.gate.Gate.instance.removeMediator(MEDIATOR_ID);
        // Unhooking here stops the dispatcher from calling back into a destroyed hall.
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnConfirmMessage;
    }

    void Start()
    {
        btnBonus.onClick.AddListener(() => { OnBonus(); });
        btnBuddy.onClick.AddListener(() => { OnBuddy(); });
        btnEvent.onClick.AddListener(() => { OnEvent(); });
        btnExchange.onClick.AddListener(() => { OnExchange(); });
        btnFeedback.onClick.AddListener(() => { OnFeedback(); });
        btnMail.onClick.AddListener(() => { OnMail(); });
        btnQuit.onClick.AddListener(() => { OnQuit(); });
        btnRank.onClick.AddListener(() => { OnRank(); });
        btnRecharge.onClick.AddListener(() => { OnRecharge(); });
        btnSelectServer.onClick.AddListener(() => { OnSelectServer(); });
        btnSetting.onClick.AddListener(() => { OnSetting(); });
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnConfirmMessage;
        ShowNotificationNewMail();
        // The banner request goes out 0.3 seconds after Start instead of at once.
        StartCoroutine(DelayCallFuntion());
    }

    private IEnumerator DelayCallFuntion()
    {
        yield return new WaitForSeconds(0.3f);
        MVC.entrance.gate.Gate.instance.sendNotification(NOTIFY_GET_HALL_BANNER);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only asks for confirmation; OnConfirmMessage quits when the eQuit dialog is
            // confirmed.
            UIManager.Instance.ShowConfirm(eDialogSureType.eQuit, "Bạn có muốn thoát khỏi game?");
        }
    }


    public void ShowHideButton()
    {
        // ShowDragMenu and HideDragMenu flip isMenuShown as soon as their tweens start, not when
        // they finish.
        if (isMenuShown)
            HideDragMenu();
        else
            ShowDragMenu();
    }

    void OnRecharge()
    {
        // With asoi false the recharge window opens; otherwise the in-app purchase list is
        // fetched.
        if (!GameManager.Instance.asoi)
        {
            UIManager.Instance.openWindow("ui_recharge");
        }
        else
        {
            RechargeManager recharge = new RechargeManager();
            recharge.GetListIAP();
        }
    }

    void OnMail()
    {
        UIManager.Instance.openWindow("ui_mail");
        ShowNotificationNewMail();
    }

    public void ShowNotificationNewMail()
    {
        if (GameManager.Instance.userInfo != null)
        {
            // Unread messages are cached per user in PlayerPrefs as a JSON array. When userInfo is
            // null or the text decodes to no list, the badge is left as it is.
            string ongoingMSG =
                PlayerPrefs.GetString(Fields.Cache.ONGOING_MESSAGE + GameManager.Instance.userInfo.username,
                    string.Empty);
            ArrayList msgList = (ArrayList) JSON.JsonDecode(ongoingMSG);
            if (msgList != null)
            {
                int notificationNum = 0;
                // An entry counts as unread when it has no isRead key or isRead is false, so
                // [{isRead:true},{isRead:false},{}] gives 2.
                foreach (var temp in msgList)
                {
                    Hashtable table = (Hashtable) temp;
                    if (table.Contains("isRead"))
                    {
                        if ((bool) table["isRead"])
                        {
                            continue;
                        }
                        else
                        {
                            notificationNum++;
                        }
                    }
                    else
                    {
                        notificationNum++;
                    }
                }

                if (notificationNum > 0)
                {
                    img_notification_mail.SetActive(true);
                    img_notification_mail.transform.Find("Text").GetComponent<Text>().text =
                        notificationNum + string.Empty;
                }
                else
                {
                    img_notification_mail.SetActive(false);
                }
            }
        }
    }


    void OnSelectServer()
    {
        UIManager.Instance.openWindow("ui_server_list");
    }

    void OnQuit()
    {
        MVC.entrance.gate.Gate.instance.sendNotification(NOTIFY_SHOW_EXIT_GAME);
    }


    void OnBonus()
    {
        UIManager.Instance.openWindow("ui_invite_friend");
    }

    void OnEvent()
    {
        UIManager.Instance.openWindow("ui_event");
    }

    void OnRank()
    {
        UIManager.Instance.openWindow("ui_top");
    }

    void OnExchange()
    {
        UIManager.Instance.openWindow("ui_exchange");
    }

    void OnBuddy()
    {
        UIManager.Instance.openWindow("ui_buddy");
    }

    void OnFeedback()
    {
        UIManager.Instance.openWindow("ui_help");
    }

    void OnSetting()
    {
        UIManager.Instance.openWindow("ui_setting");
    }

    public void AddGame(HallRoomModel model)
    {
        // The template is active while it is cloned, so the clone starts active and its components
        // run Awake before SetData. The template is then hidden again.
        hallItem.SetActive(true);
        GameObject obj = Instantiate(hallItem);
        obj.GetComponent<HallItem>().SetData(model);
        obj.transform.SetParent(gridParent.transform);
        // Reset after SetParent, which keeps the world scale and would otherwise leave the item
        // rescaled relative to the grid.
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.SetActive(false);
        // Dictionary.Add throws when the same game id is added twice.
        lstGame.Add(model.gameId, obj);
        hallItem.SetActive(false);
        // The clone stays hidden unless its id is in lstOpenGameID.
        foreach (int s in GameManager.Instance.lstOpenGameID)
        {
            if (s.Equals(model.gameId))
            {
                obj.SetActive(true);
                break;
            }
        }
    }

    public void AddBanner(ArrayList array)
    {
        if (array != null)
        {
            int i = 0;
            // The shared arrays are reallocated only when missing or of a different length;
            // otherwise they are overwritten in place. Each entry must be a Hashtable with
            // image_url and target_url, and a null array changes nothing.
            if (GameManager.Instance.banner.images == null || GameManager.Instance.banner.images.Length != array.Count)
            {
                GameManager.Instance.banner.images = new string[array.Count];
                GameManager.Instance.banner.urls = new string[array.Count];
            }

            foreach (var temp in array)
            {
                Hashtable json = (Hashtable) temp;
                GameManager.Instance.banner.images[i] = json["image_url"].ToString();
                GameManager.Instance.banner.urls[i] = json["target_url"].ToString();
                i++;
            }
        }
    }

    public void ShowDragMenu()
    {
        // Opening scales menuHide to full height and slides the toggle button to local y -181 over
        // one second, turning it 180 degrees; HideDragMenu reverses this to y -1.
        iTween.ScaleTo(menuHide, iTween.Hash("y", 1, "time", 1));
        iTween.MoveTo(btnShowHideMenu.gameObject, iTween.Hash("y", -181, "time", 1, "islocal", true));
        isMenuShown = true;
        btnShowHideMenu.transform.eulerAngles = new Vector3(0, 0, -180);
    }

    public void HideDragMenu()
    {
        iTween.ScaleTo(menuHide, iTween.Hash("y", 0, "time", 1));
        iTween.MoveTo(btnShowHideMenu.gameObject, iTween.Hash("y", -1, "time", 1, "islocal", true));
        isMenuShown = false;
        btnShowHideMenu.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    private void OnConfirmMessage(eDialogSureType type)
    {
        switch (type)
        {
            case eDialogSureType.eQuit:
                Application.Quit();
                break;
        }
    }

    public void UpdateMoney()
    {
        userInfo.txtMoney.text = Utility.Convert.Chip(GameManager.Instance.userInfo.money);
        userInfo.txtXu.text = Utility.Convert.Chip(GameManager.Instance.userInfo.xu);
    }

    private void HienEF()
    {
        lock (rowLock)
        {
            try
            {
                // The open-game list is rebuilt from scratch on each call, so ids no longer in the
                // string disappear.
                GameManager.Instance.lstOpenGameID.Clear();
                // Reads the string in two-character chunks. An odd length makes the last Substring
                // throw ArgumentOutOfRangeException, which propagates out of this method.
                for (int i = 0; i < GameManager.Instance.lstEF.Length; i += 2)
                {
                    string str = GameManager.Instance.lstEF.Substring(i, 2);
                    int gameId = -1;
                    // Numeric chunks are game ids, so "07" gives 7, which is added only once; zero
                    // or negative values are skipped.
                    if (int.TryParse(str, out gameId))
                    {
                        if (gameId > 0 && !GameManager.Instance.lstOpenGameID.Contains(gameId))
                        {
                            GameManager.Instance.lstOpenGameID.Add(gameId);
                        }
                    }
                    else
                    {
                        // Other chunks turn one button container back on, clear one GameManager
                        // flag, or do both. wd instead sets isShowW to true, and unknown chunks
                        // are ignored.
                        switch (str)
                        {
                            case "nt":
                                btnRecharge.transform.parent.gameObject.SetActive(true);
                                GameManager.Instance.adps = false;
                                break;
                            case "ht":
                                btnMail.transform.parent.gameObject.SetActive(true);
                                break;
                            case "sk":
                                btnEvent.transform.parent.gameObject.SetActive(true);
                                break;
                            case "ph":
                                btnFeedback.transform.parent.gameObject.SetActive(true);
                                break;
                            case "bb":
                                btnBuddy.transform.parent.gameObject.SetActive(true);
                                break;
                            case "mb":
                                btnBonus.transform.parent.gameObject.SetActive(true);
                                break;
                            case "nc":
                                GameManager.Instance.arms = false;
                                break;
                            case "cm":
                                btnSelectServer.transform.parent.gameObject.SetActive(true);
                                break;
                            case "cd":
                                btnSetting.transform.parent.gameObject.SetActive(true);
                                break;
                            case "ct":
                                btnRank.transform.parent.gameObject.SetActive(true);
                                break;
                            case "dt":
                                btnExchange.transform.parent.gameObject.SetActive(true);
                                GameManager.Instance.adt = false;
                                break;
                            case "tt":
                                GameManager.Instance.at = false;
                                break;
                            case "ix":
                                GameManager.Instance.aitx = false;
                                break;
                            case "cn":
                                GameManager.Instance.ammg = false;
                                break;
                            case "qt":
                                GameManager.Instance.agc = false;
                                break;
                            case "hi":
                                GameManager.Instance.asoi = false;
                                break;
                            case "wd":
                                GameManager.Instance.isShowW = true;
                                break;
                            case "lm":
                                GameManager.Instance.alm = false;
                                break;
                            case "he":
                                GameManager.Instance.ahe = false;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Called after the loop so GetNewEvent sees the final ahe flag.
                GetNewEvent();
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
