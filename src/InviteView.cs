/*
 * Builds the invite window from the lobby player list that arrives through its mediator, one
 * InviteItem row per player. Awake registers the mediator before asking for the list, so the
 * answer has a receiver; ShowData may run again and replaces the rows each time. The invite button
 * collects the ticked rows into one request and closes the window either way, and OnDestroy takes
 * mediator id 11 off the Gate.
 */
using System.Collections.Generic;
using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invite window: the players in the lobby (InviteManager's list), each picked by a tap; invite
/// sends the picked names to the room's players' server (InviteAction) and closes.
/// </summary>
public class InviteView : PopupBase
{
    public const string UI_INVITE = "ui_invite";

    public Transform grid;
    public GameObject itemPrefab;
    public Button btnInvite;

    private List<InviteItem> items = new List<InviteItem>();

    public override string uiName
    {
        get { return UI_INVITE; }
    }

    void Awake()
    {
        Gate.instance.registerMediator(new InviteMediator(this));
        // The mediator answers with SHOW_INVITE, so ShowData can run before Start.
        Gate.instance.sendNotification(PlayerModel.GET_INVITE_TABLE);
    }

    public override void Start()
    {
        base.Start();
        btnInvite.onClick.AddListener(() => { OnInvite(); });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Gate.instance.removeMediator(11);
    }

    /// <summary>
    /// Old rows are destroyed and the list cleared first, so a second call shows only the new
    /// players; a null array leaves the grid empty. A missing avatar is passed on as an empty
    /// string.
    /// </summary>
    public void ShowData(PlayerModel[] players)
    {
        foreach (InviteItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        if (players != null)
        {
            foreach (PlayerModel player in players)
            {
                GameObject obj = Instantiate(itemPrefab);
                obj.SetActive(true);
                obj.transform.SetParent(grid);
                obj.transform.localScale = Vector3.one;
                obj.name = player.userName;
                InviteItem item = obj.GetComponent<InviteItem>();
                item.SetData(player.userName, player.money, player.avatar ?? string.Empty);
                items.Add(item);
            }
        }
    }

    /// <summary>
    /// Names come from each row's txtUserName text, which SetData filled from userName. With
    /// nothing ticked no request goes out, but the window still closes.
    /// </summary>
    void OnInvite()
    {
        List<string> names = new List<string>();
        foreach (InviteItem item in items)
        {
            if (item.isSelect)
            {
                names.Add(item.txtUserName.text);
            }
        }
        if (names.Count > 0)
        {
            NetworkEngine.SendExtentionRequest(new InviteAction(names.ToArray()));
        }
        OnClose();
    }
}
