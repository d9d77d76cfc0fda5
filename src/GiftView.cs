/*
 * Exchange popup with three panels in ui: index 0 lists mobile cards, 1 lists exchange items and 2
 * shows paged exchange history. Tab clicks send Gate requests through GiftMediator, and each list
 * is built once and kept, so later tab switches reuse it. Choosing a denomination stores typeCard
 * and amoutCard, and OnConfirmMessage turns an accepted eDoiThe dialog into the exchange request
 * with them. History pages load one at a time as the scroll view reaches its bottom, until an
 * empty or null page sets stopLoad.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GiftView : PopupBase
{
    /// <summary>
    /// Last page requested; 0 means history has not been opened in this popup.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Set once the server returns no rows, blocking further page requests until history is closed.
    /// </summary>
    private bool stopLoad;
    private bool loadingHistory;
    public string typeCard { get; set; }
    public string amoutCard { get; set; }
    public Button btnTheCao;
    public Button btnVatPham;
    public Button btnHistory;
    public Button btnCloseHistory;
    public GameObject giftItemPrefab;
    public GameObject itemExchangePrefab;
    public GameObject itemHistoryPrefab;
    public GameObject currentButton;
    public GameObject parentTheCao;
    public GameObject parentVatPham;
    public GameObject parentHistory;
    public GameObject[] ui;
    public Hashtable listMobileCard;
    public Hashtable listItemExchange;
    public ScrollRect scrHistory;
    /// <summary>
    /// Palette for the card types on one history page, handed out in order of first appearance.
    /// </summary>
    Color[] color = new Color[] { Color.yellow, Color.green, Color.red, Color.blue, Color.gray, Color.grey };
    public override string uiName
    {
        get
        {
            return "ui_exchange";
        }
    }

    void Awake()
    {
        Utility.ChangeFontInObject(this.gameObject);
        // Registered in Awake, before Start sends the first card-list request.
        MVC.entrance.gate.Gate.instance.registerMediator(new GiftMediator(this, 29u));
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        btnTheCao.onClick.AddListener(() =>
        {
            GetListMobileCard();
        });

        btnVatPham.onClick.AddListener(() =>
        {
            GetListGiftItem();
        });

        btnHistory.onClick.AddListener(() =>
        {
            // After the first load, reopening just shows the panel with the rows already built,
            // since closing leaves them and currentPage in place.
            if (currentPage == 0)
            {
                GetHistory(1);
            }
            else
            {
                ui[2].SetActive(true);
            }
        });

        btnCloseHistory.onClick.AddListener(() =>
        {
            // Closing clears both paging flags, so the next scroll to the bottom can request
            // currentPage + 1 again.
            stopLoad = false;
            loadingHistory = false;
            ui[2].SetActive(false);
            btnHistory.interactable = true;
        });

        listMobileCard = new Hashtable();
        listItemExchange = new Hashtable();
        // Paired with the removal in OnDestroy, so a destroyed view no longer receives confirm
        // results.
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnConfirmMessage;
        GetListMobileCard();

        scrHistory.onValueChanged.AddListener((Vector2 a) =>
        {
            // A y of 0 is the bottom of the content; for example, after page 2 loads, reaching the
            // bottom asks for page 3. The GetHistory guard drops repeats while a page is still
            // loading.
            if (scrHistory.normalizedPosition.y == 0)
            {
                GetHistory(currentPage + 1);
            }
        });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        MVC.entrance.gate.Gate.instance.removeMediator(29u);
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnConfirmMessage;
    }

    /// <summary>
    /// currentPage is set when the request is sent, not when the reply arrives; no other page is
    /// asked for until it arrives. The history button stays disabled until history is closed.
    /// </summary>
    public void GetHistory(int page)
    {
        if (!stopLoad && !loadingHistory)
        {
            loadingHistory = true;
            btnHistory.interactable = false;
            currentPage = page;
            MVC.entrance.gate.Gate.instance.sendNotification(257u, page);
        }
    }

    /// <summary>
    /// Removes every history row; currentPage and the paging flags keep their values.
    /// </summary>
    public void ResetHistory()
    {
        for (int i = parentHistory.transform.childCount - 1; i >= 0; i--)
        {
            GameObject go = parentHistory.transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }
    }

    public void SetHistory(ArrayList listHistory)
    {
        loadingHistory = false;
        ui[2].SetActive(true);
        int i = 0;
        // Colors are matched per reply, and each page starts again at yellow; for example, types
        // A, B, A get yellow, green, yellow.
        Hashtable hashColor = new Hashtable();
        if (listHistory != null)
        {
            if (listHistory.Count == 0)
            {
                stopLoad = true;
            }
            else
            {
                foreach (Hashtable item in listHistory)
                {
                    GameObject go = GameObject.Instantiate(itemHistoryPrefab);
                    HistoryItem history = go.GetComponent<HistoryItem>();
                    string card_type = item["card_type"].ToString();
                    history.SetData(item["created_time"].ToString(), card_type, item["card_pin"].ToString(), item["card_amount"].ToString(), item["card_serial"].ToString(), item["status"].ToString());
                    if (hashColor.ContainsKey(card_type))
                    {
                        history.txtType.color = (Color)hashColor[card_type];
                    }
                    else
                    {
                        history.txtType.color = color[i];
                        hashColor.Add(card_type, color[i]);
                        i++;
                    }
                    
                    go.transform.SetParent(parentHistory.transform);
                    go.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
        else
        {
            stopLoad = true;
        }
    }

    private void GetListMobileCard()
    {
        SetPanel(btnTheCao, 0);
        // Requests the list only while the table is empty, so the first tab visit loads it and
        // later visits just switch panels.
        if (listMobileCard.Count == 0)
        {
            MVC.entrance.gate.Gate.instance.sendNotification(251u);
        }
    }

    private void GetListGiftItem()
    {
        SetPanel(btnVatPham, 1);
        if (listItemExchange.Count == 0)
        {
            MVC.entrance.gate.Gate.instance.sendNotification(255u);
        }
    }

    /// <summary>
    /// Moves the shared currentButton highlight onto the chosen tab, copies its caption and
    /// activates only ui[show_ui], hiding the others, including history.
    /// </summary>
    private void SetPanel(Button parent, int show_ui)
    {
        currentButton.transform.SetParent(parent.transform);
        string s = parent.transform.FindChild("Text").GetComponent<Text>().text;
        currentButton.transform.FindChild("Text").GetComponent<Text>().text = s;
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

    public void SetListMobileCard(ArrayList listCard)
    {
        // Rows are built only into an empty table. Index i lets GiftItem expand just the first
        // card, and rows are keyed by card type.
        if (listMobileCard != null && listMobileCard.Count == 0)
        {
            int i = 0;
            foreach (Hashtable item in listCard)
            {
                MobileCardModel model = new MobileCardModel();
                model.type = item["name"].ToString();
                model.url = item["url"].ToString();
                model.amounts = (ArrayList)item["amounts"];
                model.exchange_rate = Convert.ToDouble(item["exchange_rate"]);
                GameObject go = GameObject.Instantiate(giftItemPrefab);
                GiftItem cardItem = go.GetComponent<GiftItem>();
                cardItem.view = this;
                cardItem.SetData(model, i);
                go.transform.SetParent(parentTheCao.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                listMobileCard.Add(model.type, cardItem);
                i++;
            }
        }
    }

    public void SetListItemExchange(ArrayList listItem)
    {
        // As with the cards, a second reply (the tab tapped again before the first) adds nothing.
        if (listItemExchange.Count > 0) return;
        foreach (Hashtable item in listItem)
        {
            HallRoomModel hallRoomModel = new HallRoomModel();
            hallRoomModel.logo = item["url"].ToString();
            hallRoomModel.name = item["name"].ToString();
            GameObject go = GameObject.Instantiate(itemExchangePrefab);
            HallItem gameItem = go.GetComponent<HallItem>();
            gameItem.SetData(hallRoomModel);
            // The exchange items are display-only, so their buttons are disabled.
            gameItem.GetComponent<Button>().interactable = false;
            go.transform.SetParent(parentVatPham.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            listItemExchange.Add(hallRoomModel.name, gameItem);
        }
    }

    /// <summary>
    /// Answers to other dialog types are ignored.
    /// </summary>
    private void OnConfirmMessage(eDialogSureType type)
    {
        if (type == eDialogSureType.eDoiThe)
        {
            MVC.entrance.gate.Gate.instance.sendNotification(253u, new string[] { typeCard, amoutCard });
        }
    }
}
