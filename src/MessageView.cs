/*
 * Runs the mail popup. Three tabs share the ui panel array: SetPanel moves a highlight onto the
 * chosen tab and shows that tab's panel. Requests go out as notifications through the mediator
 * registered in Awake, and results come back through the public Set and Show methods. On messages
 * are merged with a per-user PlayerPrefs cache of raw hashtables held in arrOnMessage, and every
 * change to read or deleted state rewrites that cache. Deletion takes two steps: DelleteOnMessage
 * stores the id and opens a confirm dialog, and the shared confirm event finishes the work.
 */
using MVC.entrance.gate;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageView : PopupBase {

    public Button panelThuDen;
    public Button panelThuDi;
    public Button panelGuiThu;
    public Button btnXoa;
    public Button btnSend;
    public Button btnSearchFriend;
    public Button btnHuongDan;
    public GameObject objAllOnGoingMessage;
    public GameObject objAllOutGoingMessage;
    public GameObject messageItemPrefab;
    /// <summary>
    /// Highlight object that SetPanel reparents onto the selected tab button and relabels with that
    /// tab's text.
    /// </summary>
    public GameObject currentButton;
    /// <summary>
    /// Spinner that Start rotates endlessly with iTween; it is hidden once the on-message list
    /// arrives or the compose panel opens.
    /// </summary>
    public GameObject loading;

    public InputField input_to_user;
    public InputField input_subject;
    public InputField input_content;

    /// <summary>
    /// Panels indexed by SetPanel: 0 is the on-message list, 1 the out-message list and 2 the
    /// compose form.
    /// </summary>
    public GameObject[] ui;

    /// <summary>
    /// Maps msgid to MessageItem for the out list; SetAllOutMessage rebuilds it and
    /// ShowDetailMessage looks rows up in it.
    /// </summary>
    public Hashtable listOutMessage = null;

    /// <summary>
    /// Raw message hashtables for the on list, fresh and cached together, JSON-encoded into
    /// PlayerPrefs under ONGOING_MESSAGE plus the username.
    /// </summary>
    private ArrayList arrOnMessage;

    public override string uiName {
        get { return "ui_mail"; }
    }

    /// <summary>
    /// When set before Start runs, the popup opens without requesting the on list.
    /// </summary>
    public bool not_load_message = false;

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
        // The mediator is registered under id 21u, the same id that OnDestroy removes.
        Gate.instance.registerMediator(new MessageMediator(this, 21u));
    }

    public override void Start()
    {
        base.Start();

        panelThuDen.onClick.AddListener(() =>
        {
            GetOnMessage();
        });

        panelThuDi.onClick.AddListener(() =>
        {
            GetSentMessage();
        });

        panelGuiThu.onClick.AddListener(() =>
        {
            ShowUiGuiThu(string.Empty, string.Empty, string.Empty);
        });

        btnSend.onClick.AddListener(() =>
        {
            SendMessage();
        });

        btnXoa.onClick.AddListener(() =>
        {
            DeleteMessage();
        });

        btnSearchFriend.onClick.AddListener(() =>
        {
            UIManager.Instance.openWindow("ui_buddy");
        });

        // Both lookup tables start empty each time the popup opens; the on table lives on the
        // shared MessageManager singleton, so rows from an earlier popup are discarded.
        ManagerSingleton<MessageManager>.Instance.listOnMessage = new Hashtable();
        listOutMessage = new Hashtable();

        if (!not_load_message)
            GetOnMessage();

        // All confirm dialogs share this event, so OnDeleteConfirmMessage filters by dialog type;
        // OnDestroy unsubscribes it.
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnDeleteConfirmMessage;
        iTween.RotateBy(loading, iTween.Hash("z", 360, "speed", 20f, "looptype", "loop"));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Saves the merged on list so read marks and deletions from this session persist; it is
        // skipped while arrOnMessage or userInfo is null.
        if (arrOnMessage != null && Singleton<GameManager>.Instance.userInfo != null)
        {
            PlayerPrefs.SetString(Fields.Cache.ONGOING_MESSAGE + Singleton<GameManager>.Instance.userInfo.username, JSON.JsonEncode(arrOnMessage));
        }
        Gate.instance.sendNotification(HallMediator.NOTIFY_MAIL_CLOSED);
        Gate.instance.removeMediator(21u);
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnDeleteConfirmMessage;
    }

    void GetOnMessage()
    {
        SetPanel(panelThuDen, 0);
        Gate.instance.sendNotification(MessageMediator.GET_ON_MESSAGE);
    }

    void GetSentMessage()
    {
        SetPanel(panelThuDi, 1);
        Gate.instance.sendNotification(MessageMediator.GET_OUT_MESSAGE);
    }

    /// <summary>
    /// Clears only the three compose fields; no stored or listed message is touched.
    /// </summary>
    void DeleteMessage()
    {
        input_to_user.text = string.Empty;
        input_subject.text = string.Empty;
        input_content.text = string.Empty;
    }

    /// <summary>
    /// Moves the highlight under the tab, copies the tab's label and zeroes its local position so
    /// it sits at the tab's origin, then shows only ui[show_ui]. Example: show_ui 2 with three
    /// panels turns ui[0] and ui[1] off and ui[2] on; an index past the end hides every panel.
    /// </summary>
    void SetPanel(Button parent, int show_ui)
    {
        currentButton.transform.SetParent(parent.transform);
        string title = parent.transform.Find("Text").GetComponent<Text>().text;
        currentButton.transform.Find("Text").GetComponent<Text>().text = title;
        currentButton.transform.localPosition = new Vector3(0, 0, 0);

        for (int i = 0; i < ui.Length; i++)
        {
            if (i == show_ui)
            {
                ui[i].SetActive(true);
            }
            else
            {
                ui[i].SetActive(false);
            }
        }
    }

    void SendMessage()
    {
        string[] messageParams = new string[4];
        // The checks run in order, and the first failure shows its message and stops; the last
        // check compares the recipient to the user's own username with exact, case-sensitive
        // equality.
        if (string.IsNullOrEmpty(input_to_user.text))
        {
            UIManager.Instance.ShowMessage("Hãy nhập tên người nhận!");
            return;
        } else if (string.IsNullOrEmpty(input_subject.text)) {
            UIManager.Instance.ShowMessage("Hãy nhập tiêu đề thư!");
            return;
        } else if (string.IsNullOrEmpty(input_content.text)) {
            UIManager.Instance.ShowMessage("Hãy nhập nội dung thư!");
            return;
        } else if (input_to_user.text.Equals(Singleton<GameManager>.Instance.userInfo.username))
        {
            UIManager.Instance.ShowMessage("Không thể gửi thư cho chính mình!");
            return;
         }

        // Parameter order is sender, recipient, subject, content.
        messageParams[0] = Singleton<GameManager>.Instance.userInfo.username;
        messageParams[1] = input_to_user.text;
        messageParams[2] = input_subject.text;
        messageParams[3] = input_content.text;

        Gate.instance.sendNotification(MessageMediator.SEND_MESSAGE, messageParams);
    }

    /// <summary>
    /// Only non-empty arguments overwrite a field, so the compose tab, which passes empty strings,
    /// keeps any draft already typed.
    /// </summary>
    public void ShowUiGuiThu(string username, string subject, string content) {
        if (!string.Empty.Equals(username)) {
            input_to_user.text = username;
        }

        if (!string.Empty.Equals(subject))
        {
            input_subject.text = subject;
        }

        if (!string.Empty.Equals(content))
        {
            input_content.text = content;
        }
        btnSearchFriend.gameObject.SetActive(true);
        loading.SetActive(false);
        btnSend.gameObject.SetActive(true);
        SetPanel(panelGuiThu, 2);
    }

    /// <summary>
    /// Looks the msgid up in the on table first, then in the out table, and ignores an id found in
    /// neither. For an on message it also adds isRead to the matching cached hashtable and rewrites
    /// the cache, so addMessageItem restores the read state the next time the popup opens.
    /// </summary>
    public void ShowDetailMessage(MessageModel messageModel) {
        if (ManagerSingleton<MessageManager>.Instance.listOnMessage.ContainsKey(messageModel.msgid))
        {
            MessageItem messageItem = (MessageItem)ManagerSingleton<MessageManager>.Instance.listOnMessage[messageModel.msgid];
            messageItem.SetData(messageModel);
            messageItem.ShowMessageDetail();
            messageItem.messageModel.isRead = true;
            for (int i = 0; i < arrOnMessage.Count; i++)
            {
                Hashtable ht = (Hashtable)arrOnMessage[i];
                if (ht.ContainsKey("msgid") && messageModel.msgid.Equals(ht["msgid"].ToString()))
                {
                    // An isRead key that already exists is left as it is.
                    if (!ht.Contains("isRead"))
                    {
                        ht.Add("isRead", true);
                    }
                    break;
                }
            }
            PlayerPrefs.SetString(Fields.Cache.ONGOING_MESSAGE + Singleton<GameManager>.Instance.userInfo.username, JSON.JsonEncode(arrOnMessage));
        }
        else if (listOutMessage.ContainsKey(messageModel.msgid)) {
            MessageItem messageItem = (MessageItem)listOutMessage[messageModel.msgid];
            messageItem.SetData(messageModel);
            messageItem.ShowMessageDetail();
            messageItem.messageModel.isRead = true;
        }
    }

    /// <summary>
    /// On success the form is cleared and the out tab is reopened, which requests the out list
    /// again.
    /// </summary>
    public void ShowResultSendMessage(bool isDone) {
        if (isDone)
        {
            input_to_user.text = string.Empty;
            input_subject.text = string.Empty;
            input_content.text = string.Empty;
            GetSentMessage();
        }
        else {
            UIManager.Instance.ShowMessage("Gửi thất bại!");
        }
    }

    /// <summary>
    /// Builds one row per hashtable. created_time, msgid and subject are required, while to, from
    /// and isRead are optional. Hashtable.Add throws on a msgid already in items, which leaves the
    /// remaining rows unbuilt.
    /// </summary>
    void addMessageItem(ArrayList messages, bool isOnMessage, GameObject allMessage, Hashtable items, bool isNew)
    {
        foreach (Hashtable item in messages)
        {
            MessageModel messageModel = new MessageModel();
            // created_time is parsed with the vi-VN culture, so the stored date text must follow
            // that format.
            messageModel.created_time = Utility.Convert.StringToTime(item["created_time"].ToString(), "vi-VN");
            if (item.ContainsKey("to")) {
                messageModel.to = item["to"].ToString();
            }
            if (item.ContainsKey("from"))
            {
                messageModel.from = item["from"].ToString();
            }
            messageModel.msgid = item["msgid"].ToString();
            messageModel.subject = item["subject"].ToString();
            if (item.ContainsKey("isRead"))
            {
                // The cast needs a boolean value, which is what ShowDetailMessage writes.
                messageModel.isRead = (bool)item["isRead"];
            }
            else {
                messageModel.isRead = false;
            }

            GameObject newMessageItem = Instantiate(messageItemPrefab);
            MessageItem messageItemScript = newMessageItem.GetComponent<MessageItem>();
            messageItemScript.isOn = isOnMessage;
            messageItemScript.view = this;
            // isNew is true only for rows from the fresh server list and false for rows rebuilt
            // from the cache.
            messageItemScript.isNew = isNew;
            messageItemScript.SetData(messageModel);
            newMessageItem.transform.SetParent(allMessage.transform);
            // SetParent keeps the world transform by default, so the scale is reset to 1 to make
            // the row match its container.
            newMessageItem.transform.localScale = new Vector3(1, 1, 1);
            items.Add(messageModel.msgid, messageItemScript);
        }
    }

    public void SetAllOnMessage(ArrayList messages)
    {
        loading.SetActive(false);
        // The cache is read before anything is rebuilt.
        string s = PlayerPrefs.GetString(Fields.Cache.ONGOING_MESSAGE + Singleton<GameManager>.Instance.userInfo.username, string.Empty);
        // Walks the children from last to first; Destroy is deferred until the end of the frame,
        // so these rows still count as children during this call.
        for (int i = objAllOnGoingMessage.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = objAllOnGoingMessage.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        ManagerSingleton<MessageManager>.Instance.listOnMessage.Clear();
        // A null list is treated as empty so that the merge below can still add the cached
        // messages to it.
        if (messages == null)
        {
            messages = new ArrayList();
        }
        if (messages.Count > 0)
        {
            addMessageItem(messages, true, objAllOnGoingMessage, ManagerSingleton<MessageManager>.Instance.listOnMessage, true);
        }

        // A cached literal "null" is treated the same as no cache.
        if ("null".Equals(s))
        {
            s = string.Empty;
        }
        if (!string.IsNullOrEmpty(s))
        {
            arrOnMessage = (ArrayList)JSON.JsonDecode(s);
            if (arrOnMessage.Count > 0)
            {
                addMessageItem(arrOnMessage, true, objAllOnGoingMessage, ManagerSingleton<MessageManager>.Instance.listOnMessage, false);
            }
        }

        // Fresh messages come first and cached ones after, and the combined list becomes the new
        // cache. Example: 2 fresh and 3 cached messages give 5 rows, 2 marked new, and a cache of
        // 5 hashtables, so the next open rebuilds all 5 from the cache as not new.
        if (arrOnMessage != null)
        {
            messages.AddRange(arrOnMessage);
        }
        arrOnMessage = messages;
        PlayerPrefs.SetString(Fields.Cache.ONGOING_MESSAGE + Singleton<GameManager>.Instance.userInfo.username, JSON.JsonEncode(messages));
        Utility.ShowDebugLog(JSON.JsonEncode(messages).ToString());
    }

    public void SetAllOutMessage(ArrayList messages)
    {
        // A null or empty list leaves the current out rows and table unchanged.
        if (messages != null && messages.Count > 0)
        {
            for (int i = objAllOutGoingMessage.transform.childCount - 1; i >= 0; i--)
            {
                GameObject child = objAllOutGoingMessage.transform.GetChild(i).gameObject;
                Destroy(child);
            }

            listOutMessage.Clear();
            addMessageItem(messages, false, objAllOutGoingMessage, listOutMessage, false);
        }
    }

    /// <summary>
    /// MessageManager holds the id until the confirm dialog answers through OnDeleteConfirmMessage.
    /// </summary>
    public void DelleteOnMessage(string msgid) {
        ManagerSingleton<MessageManager>.Instance.deleteMsgId = msgid;
        UIManager.Instance.ShowConfirm(eDialogSureType.eXoaMail, "Bạn có muốn xóa thư này?");
    }

    void OnDeleteConfirmMessage(eDialogSureType type) {
        if (type == eDialogSureType.eXoaMail && ManagerSingleton<MessageManager>.Instance.deleteMsgId != null)
        {
            // Hashtable's indexer returns null for a missing key, so an id not in the on table
            // destroys no row and leaves the cache as it is.
            MessageItem messageItem = (MessageItem)ManagerSingleton<MessageManager>.Instance.listOnMessage[ManagerSingleton<MessageManager>.Instance.deleteMsgId];
            ManagerSingleton<MessageManager>.Instance.listOnMessage.Remove(ManagerSingleton<MessageManager>.Instance.deleteMsgId);
            if (messageItem != null)
            {
                Destroy(messageItem.gameObject);
                // The matching raw hashtable is removed and the cache rewritten, so the message
                // does not come back from the cache on the next open.
                for (int i = 0; i < arrOnMessage.Count; i++)
                {
                    Hashtable ht = (Hashtable)arrOnMessage[i];
                    if (ht.ContainsKey("msgid") && ManagerSingleton<MessageManager>.Instance.deleteMsgId.Equals(ht["msgid"].ToString()))
                    {
                        arrOnMessage.Remove(arrOnMessage[i]);
                        break;
                    }
                }
                PlayerPrefs.SetString(Fields.Cache.ONGOING_MESSAGE + Singleton<GameManager>.Instance.userInfo.username, JSON.JsonEncode(arrOnMessage));
            }
        }
    }
}
