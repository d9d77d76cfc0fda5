/*
 * Connects ServerGameView to ServerGameManager. The view asks for the list when it starts, the
 * manager's web reply comes back here as RESPONSE_SERVER_LIST, and a tapped item hands its model
 * to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

/// <summary>
/// Registered by ServerGameView. GET_SERVER_LIST fetches the list, RESPONSE_SERVER_LIST fills the
/// view, and Notification.SELECT_SERVER_START (a ServerGameItem tap) moves to that server.
/// </summary>
public class ServerGameMediator : ViewMediator
{
    /// <summary>
    /// This is also the mediator id. ServerGameView removes the mediator by this value in
    /// OnDestroy.
    /// </summary>
    public const uint NAME_MEDIATOR = 290;
    public const uint GET_SERVER_LIST = 291;
    public const uint RESPONSE_SERVER_LIST = 292;

    public ServerGameMediator(ServerGameView view, uint id = NAME_MEDIATOR) : base(id, view) { }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            GET_SERVER_LIST,
            RESPONSE_SERVER_LIST,
            Notification.SELECT_SERVER_START
        };
    }

    public override void handleNotification(INotification notification)
    {
        // If the view is already destroyed, or the component has another type, the list and the
        // server change are both ignored.
        ServerGameView view = _viewComponent as ServerGameView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case GET_SERVER_LIST:
                    ManagerSingleton<ServerGameManager>.Instance.GetServerList();
                    break;
                case RESPONSE_SERVER_LIST:
                    // The body is the web reply's data entry, taken with an as-cast to ArrayList,
                    // whose entries SetServerList reads as Hashtables.
                    view.SetServerList((ArrayList)notification.body);
                    break;
                case Notification.SELECT_SERVER_START:
                    // The list window closes first. SelectServer then closes Tai Xiu, destroys the
                    // hall and reconnects to the model's server.
                    view.OnClose();
                    ManagerSingleton<ServerGameManager>.Instance.SelectServer((ServerGameModel)notification.body);
                    break;
            }
        }
    }
}
