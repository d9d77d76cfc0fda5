using System;
using System.Collections.Generic;
using MVC.entrance.gate;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Tai Xiu: keeps the Tai Xiu room, the player's history rows (added by MiniGameTaiXiuView at
/// each finish) and the last top lists, and hands the server's "TaiXiu" messages (all command
/// BOARD, told apart by action) to the window as models.
/// </summary>
public class MiniGameTaiXiuManager : GamePlayBase<MiniGameTaiXiuManager>
{
    public const string UI_TAI_XIU = "ui_MiniGame_TaiXiu";
    public const byte ACTION_BET = 1;
    private const byte ACTION_POTS = 2;
    private const byte ACTION_STATE = 3;
    private const byte ACTION_FINISH = 4;
    private const byte ACTION_BETTING_VALUE = 5;
    private const byte ACTION_TOP = 6;
    private const byte ACTION_MONEY = 8;

    /// <summary>History rows: number, time, sides, result, stakes, win.</summary>
    public List<string[]> results = new List<string[]>();
    /// <summary>Top winners by currency ("IP", "XU"), from the last top reply.</summary>
    public Dictionary<string, PlayerModel[]> tops = new Dictionary<string, PlayerModel[]>();
    private byte gameState;

    public void GetTop(DateTime from)
    {
        NetworkEngine.SendMiniGameExtensionRequest(EGame.TaiXiu.ToString(),
            new CommandRequest(ECommand.BOARD, "action", ACTION_TOP, "date", from.ToString("yyyy-MM-dd HH:mm:ss")), room);
    }

    public override void OnEventHandler(BaseEvent evt)
    {
        if (evt.Type != SFSEvent.EXTENSION_RESPONSE)
            return;
        if (evt.Params.Contains("room"))
            room = (Room)evt.Params["room"];
        SFSObject response = (SFSObject)evt.Params["params"];
        switch (response.GetByte("action"))
        {
            case ACTION_BETTING_VALUE:
                // Sent when the server has joined the player to the Tai Xiu room: the window opens
                // here, hidden until the mini-game button shows it, and builds its chips once (the
                // hall may ask to open Tai Xiu twice).
                if (GameObject.Find(UI_TAI_XIU) == null)
                {
                    UIManager.Instance.openWindow(UI_TAI_XIU);
                    Gate.instance.sendNotification(MiniGameTaiXiuMediator.BETTING_VALUE, SFSDataModelFactory.CreateDataModel<BettingValue>(response));
                }
                break;
            case ACTION_STATE:
                GameStateModel state = SFSDataModelFactory.CreateDataModel<GameStateModel>(response);
                // A state seen already (a ping's answer) only restarts a window that missed it.
                Gate.instance.sendNotification(state.gameState == gameState ? MiniGameTaiXiuMediator.TIME_START : MiniGameTaiXiuMediator.CHANGE_STATE, state);
                gameState = state.gameState;
                break;
            case ACTION_POTS:
                SFSArray pots = (SFSArray)response.GetSFSArray("pots");
                PotsTaiXiuModel[] models = new PotsTaiXiuModel[pots.Size()];
                for (int i = 0; i < models.Length; i++)
                    models[i] = SFSDataModelFactory.CreateDataModel<PotsTaiXiuModel>((SFSObject)pots.GetSFSObject(i));
                Gate.instance.sendNotification(MiniGameTaiXiuMediator.POTS, models);
                break;
            case ACTION_BET:
                PlayerBetTaiXiuModel bet = SFSDataModelFactory.CreateDataModel<PlayerBetTaiXiuModel>(response);
                if (bet.success)
                    Gate.instance.sendNotification(MiniGameTaiXiuMediator.PLAYER_BET, bet);
                else
                    UIManager.Instance.ShowMessage(bet.msg);
                break;
            case ACTION_FINISH:
                Gate.instance.sendNotification(MiniGameTaiXiuMediator.FINISH, SFSDataModelFactory.CreateDataModel<FinishTaiXiuModel>(response));
                break;
            case ACTION_MONEY:
                PlayerBetTaiXiuModel money = SFSDataModelFactory.CreateDataModel<PlayerBetTaiXiuModel>(response);
                UserInfo user = Singleton<GameManager>.Instance.userInfo;
                if (user.username.Equals(money.userName))
                {
                    if (money.currency.Equals("XU"))
                        user.xu = money.money;
                    else
                        user.money = money.money;
                }
                Gate.instance.sendNotification(MiniGameTaiXiuMediator.UPDATE_MONEY, money);
                break;
            case ACTION_TOP:
                foreach (string currency in new string[] { "IP", "XU" })
                {
                    SFSArray list = (SFSArray)response.GetSFSArray(currency);
                    PlayerModel[] players = new PlayerModel[list.Size()];
                    for (int i = 0; i < players.Length; i++)
                        players[i] = SFSDataModelFactory.CreateDataModel<PlayerModel>((SFSObject)list.GetSFSObject(i));
                    tops[currency] = players;
                }
                Gate.instance.sendNotification(MiniGameTaiXiuMediator.SHOW_TOP);
                break;
        }
    }
}
