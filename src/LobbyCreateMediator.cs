/*
 * Feeds the create-room form. GET_LOBBY_DATA asks LobbyCreateMangager for its stored settings, and
 * SHOW_LOBBY_CREATE unpacks the reply into the view's ShowData. The mediator registers under
 * default id 31, the id the view removes on destroy.
 */
using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;
public class LobbyCreateMediator : ViewMediator
{
    #region properties

    #endregion

    #region Public Methods

    public LobbyCreateMediator(LobbyCreateView view, uint id = 31) : base(id, view)
    {

    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            LobbyMediator.SHOW_LOBBY_CREATE,
            LobbyMediator.GET_LOBBY_DATA,
        };
    }

    public override void handleNotification(INotification notification)
    {
        LobbyCreateView view = viewComponent as LobbyCreateView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case LobbyMediator.SHOW_LOBBY_CREATE:
                    object[] objects = (object[])notification.body;
                    // Unboxing needs the exact types the manager packed, in this order: a long
                    // array, an int and a byte.
                    view.ShowData((long[])objects[0], (int)objects[1], (byte)objects[2]);
                    break;
                case LobbyMediator.GET_LOBBY_DATA:
                    LobbyCreateMangager.Instance.GetData();
                    break;
            }
        }
        #endregion
    }
}
