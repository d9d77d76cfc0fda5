/*
 * Advance-search popup for lobby rooms. Start fills the minimum and maximum dropdowns from the
 * lobby's bet list, and changing the minimum rebuilds the maximum list so it only offers bets at
 * or above that minimum. The search button runs OnAdvanceSearch, which copies the toggles and the
 * two chosen amounts into an AdvanceSearchModel, sends it as ADVANCE_SEARCH_ROOM through the gate
 * and closes the popup. Awake registers the mediator and OnDestroy removes it under the same id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvanceSearchView : PopupBase
{
    public Button btnSearch;
    public Toggle tglMoneyAsc;
    public Toggle tgMonetDesc;
    public Toggle tgHideFullRoom;
    public Toggle tgHideEmtyRoom;
    public Dropdown dropdownMin;
    public Dropdown dropdownMax;

    public override string uiName
    {
        get { return "ui_search_room"; }
    }

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
        MVC.entrance.gate.Gate.instance.registerMediator(new AdvanceSearchMediator(this, AdvanceSearchMediator.NAME_MEDIATOR_ADVANCEVIEW));
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        MVC.entrance.gate.Gate.instance.removeMediator(AdvanceSearchMediator.NAME_MEDIATOR_ADVANCEVIEW);
    }

    public override void Start()
    {
        List<int> bet = new List<int>();
        // For hall game id 1, only bets not above GameManager.checkViewItemLobby are offered;
        // other games take every bet. Each bet goes through int.Parse, so a value outside int
        // range throws.
        if (GameManager.Instance.hallScenceSelect.gameId == 1)
        {
            foreach (long betAdd in ManagerSingleton<LobbyCreateMangager>.Instance.lstBet)
            {
                if (!string.IsNullOrEmpty(betAdd.ToString()) && betAdd <= GameManager.Instance.checkViewItemLobby)
                {
                    bet.Add(int.Parse(betAdd.ToString()));
                }
            }
        }
        else
        {
            foreach (long betAdd in ManagerSingleton<LobbyCreateMangager>.Instance.lstBet)
            {
                if (!string.IsNullOrEmpty(betAdd.ToString()))
                {
                    bet.Add(int.Parse(betAdd.ToString()));
                }
            }
        }

        // Sorted ascending so both dropdowns list amounts from smallest to largest.
        bet.Sort();
        foreach (int betAdd in bet)
        {
            dropdownMin.options.Add(new Dropdown.OptionData(betAdd.ToString()));
            dropdownMax.options.Add(new Dropdown.OptionData(betAdd.ToString()));
        }

        base.Start();
        btnSearch.onClick.AddListener(() => { OnAdvanceSearch(); });
        // Example: with bets 100, 500 and 1000 and the minimum set to 500, the maximum keeps 500
        // and 1000 and selects index 0 (500).
        dropdownMin.onValueChanged.AddListener((int v) =>
        {
            dropdownMax.value = v;
            dropdownMax.options.Clear();
            foreach (int betAdd in bet)
            {
                if (betAdd >= int.Parse(dropdownMin.options[dropdownMin.value].text))
                {
                    dropdownMax.options.Add(new Dropdown.OptionData(betAdd.ToString()));
                    dropdownMax.value = 0;
                }
            }
        });
    }

    private void OnAdvanceSearch()
    {
        AdvanceSearchModel searchModel = new AdvanceSearchModel();
        searchModel.hideEmtyTable = tgHideEmtyRoom.isOn;
        searchModel.hideFullTable = tgHideFullRoom.isOn;
        searchModel.sortByMoneyAsc = tglMoneyAsc.isOn;
        searchModel.sortByMoneyDesc = tgMonetDesc.isOn;
        // With an empty bet list neither dropdown has options, so nothing is sent, but the popup
        // still closes.
        if (dropdownMin.options.Count > 0 && dropdownMax.options.Count > 0)
        {
            searchModel.startMoney = int.Parse(dropdownMin.options[dropdownMin.value].text);
            searchModel.toMoney = int.Parse(dropdownMax.options[dropdownMax.value].text);
            MVC.entrance.gate.Gate.instance.sendNotification(AdvanceSearchMediator.ADVANCE_SEARCH_ROOM, searchModel);
        }

        OnClose();
    }

    /// <summary>
    /// Fills the minimum list with ten multiples of money, so 100 gives 100, 200, ..., 1000; the
    /// caption shows money itself.
    /// </summary>
    private void ShowMinSearch(int money)
    {
        for (int i = 0; i < 10; i++)
        {
            dropdownMin.options.Add(new Dropdown.OptionData((money * (i + 1)).ToString()));
        }

        dropdownMin.GetComponentInChildren<Text>().text = money.ToString();
    }

    /// <summary>
    /// Integer division gives ten falling values, so 1000 gives 1000, 500, 333, 250, 200, 166, 142,
    /// 125, 111, 100.
    /// </summary>
    private void ShowMaxSearch(int maxMoney)
    {
        for (int i = 0; i < 10; i++)
        {
            dropdownMax.options.Add(new Dropdown.OptionData((maxMoney / (i + 1)).ToString()));
        }

        dropdownMax.GetComponentInChildren<Text>().text = maxMoney.ToString();
    }
}
