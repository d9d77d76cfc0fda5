/*
 * Links ChatView to chat traffic. A send notification passes its text to ChatManager, and a
 * receive notification hands two strings and a colour to the view.
 */
using System.Collections.Generic;
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;

public class ChatMediator : ViewMediator
{
    public const uint NAME_MEDIATOR = 16;
    public const uint CHAT_NOTIFICATION_SEND = 170;
    public const uint CHAT_NOTIFICATION_RECIVE = 171;

    public ChatMediator(ChatView view, uint id = NAME_MEDIATOR) : base(id, view)
    {
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            CHAT_NOTIFICATION_SEND,
            CHAT_NOTIFICATION_RECIVE
        };
    }

    public override void handleNotification(INotification notification)
    {
        ChatView view = (_viewComponent as ChatView);
        if (view != null)
        {
            switch (notification.notifyId)
            {
                // The body must be the chat string; any other type makes the cast throw.
                case CHAT_NOTIFICATION_SEND:
                    ManagerSingleton<ChatManager>.Instance.SendChat((string) notification.body);
                    break;

                case CHAT_NOTIFICATION_RECIVE:
                    // The body is an object array whose first two entries are read as strings. The
                    // colour starts red and turns black only when the array has exactly two
                    // entries.
                    object[] param = (object[]) notification.body;
                    Color color = new Color();
                    ColorUtility.TryParseHtmlString("#FF0000", out color);
                    Utility.ShowErrorLog(param.Length);
                    if (param.Length == 2)
                    {
                        ColorUtility.TryParseHtmlString("#000000", out color);
                    }

                    view.OnReciveChat((string) param[0], (string) param[1], color);

                    break;
            }
        }
    }
}
