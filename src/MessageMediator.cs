/*
 * Links MessageView to MessageManager through the Gate. Each GET or SEND id makes the manager
 * start a web request or a cache lookup, and the manager's callback sends the matching RESPONSE id
 * back through the Gate to this mediator. The mediator then hands the payload to the view. Nothing
 * is forwarded in either direction when the view component is not a MessageView.
 */
using System.Collections;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

/// <summary>
/// Registered by MessageView under id 21. Requests 200 (inbox), 202 (send), 204 (a letter's
/// content) and 206 (sent list) go to MessageManager; its replies 201, 203, 205 and 207 go to the
/// view.
/// </summary>
public class MessageMediator : ViewMediator
{
    public const uint GET_ON_MESSAGE = 200;
    public const uint RESPONSE_ON_MESSAGE = 201;
    public const uint SEND_MESSAGE = 202;
    public const uint RESPONSE_SEND_MESSAGE = 203;
    public const uint GET_DETAIL_MESSAGE = 204;
    public const uint RESPONSE_DETAIL_MESSAGE = 205;
    public const uint GET_OUT_MESSAGE = 206;
    public const uint RESPONSE_OUT_MESSAGE = 207;

    public MessageMediator(MessageView view, uint id = 21u) : base(id, view) { }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            GET_ON_MESSAGE,
            RESPONSE_ON_MESSAGE,
            SEND_MESSAGE,
            RESPONSE_SEND_MESSAGE,
            GET_DETAIL_MESSAGE,
            RESPONSE_DETAIL_MESSAGE,
            GET_OUT_MESSAGE,
            RESPONSE_OUT_MESSAGE
        };
    }

    public override void handleNotification(INotification notification)
    {
        MessageView view = _viewComponent as MessageView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case GET_ON_MESSAGE:
                    ManagerSingleton<MessageManager>.Instance.GetOnMessage();
                    break;
                case RESPONSE_ON_MESSAGE:
                    // The body is null when the inbox request failed, so the view gets only its
                    // cached letters.
                    view.SetAllOnMessage((ArrayList)notification.body);
                    break;
                case SEND_MESSAGE:
                    // The body is { from, to, subject, content } as MessageView.SendMessage builds it.
                    string[] s = (string[])notification.body;
                    // Element 0 (the sender) is not passed on; MessageManager takes the username
                    // and access token from GameManager.userInfo.
                    ManagerSingleton<MessageManager>.Instance.SendMessage(s[1], s[2], s[3]);
                    break;
                case RESPONSE_SEND_MESSAGE:
                    view.ShowResultSendMessage((bool)notification.body);
                    break;
                case GET_DETAIL_MESSAGE:
                    // The same MessageModel is filled in place and comes back in
                    // RESPONSE_DETAIL_MESSAGE.
                    ManagerSingleton<MessageManager>.Instance.GetDetailMessage((MessageModel)notification.body);
                    break;
                case RESPONSE_DETAIL_MESSAGE:
                    view.ShowDetailMessage((MessageModel)notification.body);
                    break;
                case GET_OUT_MESSAGE:
                    ManagerSingleton<MessageManager>.Instance.GetSentMessage();
                    break;
                case RESPONSE_OUT_MESSAGE:
                    // Sent only after a successful request; the body can still be null when the
                    // reply's data is not an array.
                    view.SetAllOutMessage((ArrayList)notification.body);
                    break;
            }
        }
    }
}
