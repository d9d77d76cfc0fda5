using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;

/// <summary>
/// Mediator of the Lobby scene (LobbyView registers and removes it under NAME_MEDIATOR). It takes
/// the create-room form, the advance search and the reload asked by Loading when the lobby data
/// did not come. SHOW_LOBBY_CREATE and GET_LOBBY_DATA belong to the create-room window.
/// </summary>
public class LobbyMediator : ViewMediator
{
    public const uint NAME_MEDIATOR = 400;
    public const uint SHOW_LOBBY_CREATE = 401;
    public const uint GET_LOBBY_DATA = 402;
    /// <summary>Sent by Loading.CloseLoadingChonBan when the lobby data did not come in time.</summary>
    public const uint CHOOSE_MONEY_TABLE_RELOAD_PAGE = 328;

    public LobbyMediator(LobbyView view, uint id = NAME_MEDIATOR) : base(id, view)
    {
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            PlayerModel.SEND_CREATE_ROOM,
            AdvanceSearchMediator.ADVANCE_SEARCH_ROOM,
            CHOOSE_MONEY_TABLE_RELOAD_PAGE,
        };
    }

    public override void handleNotification(INotification notification)
    {
        LobbyView view = viewComponent as LobbyView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case PlayerModel.SEND_CREATE_ROOM:
                    // Payload from LobbyCreateView: game id, name, password, stake, player count, mode.
                    object[] data = (object[])notification.body;
                    view.CreateRoom(new CreateRoomRequest((int)data[0], (string)data[1], (string)data[2],
                        (long)data[3], (int)data[4], (byte)data[5]));
                    break;
                case AdvanceSearchMediator.ADVANCE_SEARCH_ROOM:
                    view.ShowRooms(((AdvanceSearchModel)notification.body).Filter(view.rooms));
                    break;
                case CHOOSE_MONEY_TABLE_RELOAD_PAGE:
                    view.GetLobbyData();
                    break;
            }
        }
    }
}
