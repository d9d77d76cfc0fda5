using System.Collections;
using System.Collections.Generic;
using Commons;
using MVC.entrance.gate;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

/// <summary>
/// The hall as a realtime room. GameManager makes it currentRoom when it loads the hall, so the
/// replies to what HallView asks (hall data 1, mini games 18) and the server's pushes (running
/// messages 40, balance 41) come here; it also fetches the hall banners. The Tai Xiu window opens
/// from MiniGameTaiXiuManager when the Tai Xiu room's first messages come.
/// </summary>
public class HallRoom : ManagerSingleton<HallRoom>, IRoom
{
    private const byte RES_HALL_DATA = 1;
    private const byte RES_MINI_GAME = 18;
    private const byte PUSH_RUNNING_MESSAGE = 40;
    private const byte PUSH_BALANCE = 41;

    public List<IPlayer> playersInRoom
    {
        get { return null; }
    }

    public void OnEventHandler(BaseEvent evt)
    {
        if (evt.Type == SFSEvent.EXTENSION_RESPONSE)
        {
            SFSObject data = (SFSObject)evt.Params["params"];
            GameManager game = GameManager.Instance;
            switch (data.GetByte("command"))
            {
                case RES_HALL_DATA:
                    HallModel hall = SFSDataModelFactory.CreateDataModel<HallModel>(data);
                    game.hallRooms.Clear();
                    game.hallRooms.AddRange(hall.rooms);
                    game.contact = hall.contact;
                    bool changed = !string.IsNullOrEmpty(hall.features) && !hall.features.Equals(game.lstEF);
                    if (changed)
                    {
                        game.lstEF = hall.features;
                    }
                    Gate.instance.sendNotification(HallMediator.UPDATE_HALL_DATA, changed);
                    break;
                case RES_MINI_GAME:
                    game.lstMiniGame.Clear();
                    game.lstMiniGame.AddRange(SFSDataModelFactory.CreateDataModel<HallModel>(data).games);
                    Gate.instance.sendNotification(HallMediator.UPDATE_MINI_GAME);
                    break;
                case PUSH_RUNNING_MESSAGE:
                    Gate.instance.sendNotification((uint)NotifyConstant.RESPONSE_RUNNING_MESSAGE,
                        SFSDataModelFactory.CreateDataModel<RunningMessageModel>(data));
                    break;
                case PUSH_BALANCE:
                    game.userInfo.money = data.GetLong("money");
                    game.userInfo.xu = data.GetLong("xu");
                    Gate.instance.sendNotification(HallMediator.UPDATE_MONEY);
                    // The Tai Xiu window shows the balance of the currency it bets in.
                    foreach (string currency in new string[] { "IP", "XU" })
                        Gate.instance.sendNotification(MiniGameTaiXiuMediator.UPDATE_MONEY, new PlayerBetTaiXiuModel
                            { userName = game.userInfo.username, currency = currency, money = currency == "IP" ? game.userInfo.money : game.userInfo.xu });
                    break;
            }
        }
    }

    public void OnJoinZoom(Room room)
    {
    }

    public void GetBanner()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_BANNER, null, OnGetBanner, null);
    }

    /// <summary>
    /// data.items is the list of { image_url, target_url } that HallView.AddBanner reads.
    /// </summary>
    private void OnGetBanner(bool isDone, UnityEngine.WWW response, IDictionary json)
    {
        if (isDone && json.Contains(ServerWeb.DATA))
        {
            Hashtable data = (Hashtable)json[ServerWeb.DATA];
            Gate.instance.sendNotification(HallMediator.RESPONSE_BANNER, data["items"] as ArrayList);
        }
    }
}
