/*
 * Friend-list popup that talks to the game through mediator 26. Its buttons send ADD_FRIEND,
 * GET_FRIEND or GET_REQUEST_FRIEND notifications, and SetFriendList and SetRequestFriendList take
 * the reply lists and rebuild the matching grid. Each tab switch shows the loading object until
 * its reply is set and moves the btnDuocChon highlight under the chosen tab. The two Hashtables
 * map usernames to the BuddyItem rows built for each grid, and Search uses the friend table to
 * filter rows in place.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuddyView : PopupBase
{
    public Button btnShowUiRequestFriend;
    public Button btnSendRequest;
    public Button btnCloseUiRequestFriend;
    public Button btnGetListRequest;
    public Button btnGetAllFriend;
    public Button btnCloseSearch;
    public Button btnSearch;
    public GameObject uiRequestFriend;
    public GameObject loading;
    public GameObject gvRequestFriend;
    public GameObject gvFriend;
    public GameObject uiListFriend;
    public GameObject uiListRequest;
    public GameObject buddyItem;
    public GameObject btnDuocChon;
    public InputField inputUserName;
    public InputField inputSearch;
    public Hashtable listFriend;
    public Hashtable listRequestFriend;
    public bool isStart = false;
    public override string uiName
    {
        get
        {
            return "ui_buddy";
        }
    }

    void Awake()
    {
        Utility.ChangeFontInObject(this.gameObject);
        // Registered in Awake so the mediator exists before Start sends the first GET_FRIEND;
        // OnDestroy removes the same id 26.
        MVC.entrance.gate.Gate.instance.registerMediator(new BuddyMediator(this, 26u));
    }

    // Use this for initialization
    public override void Start()
    {        
        btnClose[0].onClick.AddListener(()=> 
        {
            OnClose();
        });

        btnShowUiRequestFriend.onClick.AddListener(() =>
        {
            uiRequestFriend.SetActive(true);
        });

        btnCloseUiRequestFriend.onClick.AddListener(() =>
        {
            uiRequestFriend.SetActive(false);
        });

        btnSendRequest.onClick.AddListener(()=> 
        {
            SendRequest();
        });

        btnGetListRequest.onClick.AddListener(()=> 
        {
            GetListRequestFriend();
        });

        btnGetAllFriend.onClick.AddListener(() =>
        {
            GetFriendList();
        });

        btnSearch.onClick.AddListener(() =>
        {
            Search();
        });

        btnCloseSearch.onClick.AddListener(() =>
        {
            CloseSearch();
        });

        // Starts an endless z rotation on the loading indicator; later code only toggles its
        // visibility.
        iTween.RotateBy(loading, iTween.Hash("z", 360, "speed", 20f, "looptype", "loop"));
        // The tables are created before GetFriendList so the reply has tables to fill.
        listFriend = new Hashtable();
        listRequestFriend = new Hashtable();
        GetFriendList();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        MVC.entrance.gate.Gate.instance.removeMediator(26u);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SendRequest()
    {
        // An empty name is rejected locally with a message, and the request panel closes only when
        // a request is actually sent.
        if(!string.IsNullOrEmpty(inputUserName.text))
        {
            MVC.entrance.gate.Gate.instance.sendNotification(BuddyMediator.ADD_FRIEND, inputUserName.text);
            uiRequestFriend.SetActive(false);
        }
        else
        {
            UIManager.Instance.ShowMessage("Hãy nhập tên người chơi!");
        }
    }

    public void GetListRequestFriend()
    {
        MVC.entrance.gate.Gate.instance.sendNotification(BuddyMediator.GET_REQUEST_FRIEND);
        loading.SetActive(true);
        // Reparents the shared highlight under this tab, centres it and gives it the tab's
        // caption.
        btnDuocChon.transform.SetParent(btnGetListRequest.transform);
        btnDuocChon.transform.localPosition = new Vector3(0, 0, 0);
        btnDuocChon.transform.FindChild("Text").GetComponent<Text>().text = "Yêu cầu kết bạn";
        uiListRequest.SetActive(true);
        uiListFriend.SetActive(false);
    }

    public void SetRequestFriendList(ArrayList arrayList)
    {
        loading.SetActive(false);

        // Old rows are destroyed before the table is cleared. Destroy takes effect at the end of
        // the frame, so the new rows briefly share the grid with the old ones.
        for (int i = gvRequestFriend.transform.childCount - 1; i >= 0; i--)
        {
            GameObject go = gvRequestFriend.transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }

        listRequestFriend.Clear();

        if (arrayList != null && arrayList.Count > 0)
        {
            addBuddyItem(arrayList, 0, gvRequestFriend, listRequestFriend);
        }

        string text = btnGetListRequest.transform.FindChild("Text").GetComponent<Text>().text;
        // A null list counts as 0; for example, three requests give the label a count of (3). The
        // highlight copies the same text.
        text ="Yêu cầu kết bạn " + "(" +(arrayList == null ? 0 : arrayList.Count)+ ")";
        btnGetListRequest.transform.FindChild("Text").GetComponent<Text>().text = text;
        btnDuocChon.transform.FindChild("Text").GetComponent<Text>().text = text;
    }

    public void GetFriendList()
    {
        MVC.entrance.gate.Gate.instance.sendNotification(BuddyMediator.GET_FRIEND);
        loading.SetActive(true);
        btnDuocChon.transform.SetParent(btnGetAllFriend.transform);
        btnDuocChon.transform.localPosition = new Vector3(0, 0, 0);
        btnDuocChon.transform.FindChild("Text").GetComponent<Text>().text = "Danh sách bạn bè";
        uiListRequest.SetActive(false);
        uiListFriend.SetActive(true);
    }

    public void SetFriendList(ArrayList arrayList)
    {
        loading.SetActive(false);
        string text = btnGetAllFriend.transform.FindChild("Text").GetComponent<Text>().text;
        text = "Danh sách bạn bè " + "(" +(arrayList == null ? 0 : arrayList.Count)+ ")";
        btnGetAllFriend.transform.FindChild("Text").GetComponent<Text>().text = text;
        btnDuocChon.transform.FindChild("Text").GetComponent<Text>().text = text;

        for (int i = gvFriend.transform.childCount - 1; i >= 0; i--)
        {
            GameObject go = gvFriend.transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }

        listFriend.Clear();

        if (arrayList != null && arrayList.Count > 0)
        {
            addBuddyItem(arrayList, 1, gvFriend, listFriend);
        }
    }

    /// <summary>
    /// Builds one BuddyItem per reply entry, reading username, level, exp and avatar as strings.
    /// Type is 0 for requests and 1 for friends, and index is the entry's position in the reply.
    /// Rows are keyed by username in items, so usernames must be unique within one reply or
    /// Hashtable.Add throws.
    /// </summary>
    private void addBuddyItem(ArrayList array, int type, GameObject gv ,Hashtable items)
    {
        int i = 0;
        foreach (Hashtable item in array)
        {
            BuddyModel model = new BuddyModel();
            model.username = item["username"].ToString();
            model.level = item["level"].ToString();
            model.exp = item["exp"].ToString();
            model.avatar = item["avatar"].ToString();
            GameObject itemGO = GameObject.Instantiate(buddyItem);
            BuddyItem buddyItem1 = itemGO.GetComponent<BuddyItem>();
            buddyItem1.type = type;
            buddyItem1.view = this;
            buddyItem1.index = i;
            buddyItem1.SetData(model);
            itemGO.transform.SetParent(gv.transform);
            // SetParent keeps the world scale, so the local scale is reset to 1 to take the grid's
            // own scale.
            itemGO.transform.localScale = new Vector3(1, 1, 1);
            items.Add(model.username, buddyItem1);
            i++;
        }
    }

    /// <summary>
    /// Looks up the exact typed username in listFriend. On a hit every other friend row is hidden,
    /// and the close button appears whether or not a match was found.
    /// </summary>
    private void Search()
    {
        if(!string.IsNullOrEmpty(inputSearch.text))
        {
            BuddyItem item = (BuddyItem)listFriend[inputSearch.text];
            if (item != null)
            {
                for (int i = gvFriend.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject go = gvFriend.transform.GetChild(i).gameObject;

                    // The found row stays active, so only the match remains visible.
                    if (!go.GetComponent<BuddyItem>().username.Equals(item.username))
                    {
                        go.SetActive(false);
                    }
                }
            }
            else
            {
                UIManager.Instance.ShowMessage("Không có người bạn này trong danh sách bạn bè!");
            }
            btnCloseSearch.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes a search by reactivating every friend row and clearing the input.
    /// </summary>
    private void CloseSearch()
    {
        for (int i = gvFriend.transform.childCount - 1; i >= 0; i--)
        {
            GameObject go = gvFriend.transform.GetChild(i).gameObject;
            go.SetActive(true);
        }
        inputSearch.text = string.Empty;
        btnCloseSearch.gameObject.SetActive(false);
    }
}
