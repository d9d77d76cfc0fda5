/*
 * Routes Gate notifications for mediator 29 between GiftView and GiftManager. Request ids 251,
 * 255, 253 and 257 start a GiftManager call, and reply ids 252, 256 and 258 pass the server's list
 * to the matching GiftView setter.
 */
using MVC.interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftMediator : MVC.entrance.gate.ViewMediator
{
    public GiftMediator(GiftView view, uint id = 29u) : base(id, view) { }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            251u,
            252u,
            255u,
            256u,
            253u,
            254u,
            257u,
            258u
        };
    }

    /// <summary>
    /// Nothing happens once the view component is gone or is not a GiftView. Bodies are cast
    /// unchecked: 253 needs a string array of card type then amount, and 257 needs an int page.
    /// </summary>
    public override void handleNotification(INotification notification)
    {
        GiftView view = _viewComponent as GiftView;
        if(view != null)
        {
            switch(notification.notifyId)
            {
                case 251u:
                    ManagerSingleton<GiftManager>.Instance.GetListCard();
                    break;
                case 252u:
                    view.SetListMobileCard((ArrayList)notification.body);
                    break;
                case 255u:
                    ManagerSingleton<GiftManager>.Instance.GetListItem();
                    break;
                case 256u:
                    view.SetListItemExchange((ArrayList)notification.body);
                    break;
                case 253u:
                    string[] s = (string[])notification.body;
                    ManagerSingleton<GiftManager>.Instance.GetMobileCard(s[0], s[1]);
                    break;
                case 257u:
                    ManagerSingleton<GiftManager>.Instance.GetExchangeHistory((int)notification.body);
                    break;
                case 258u:
                    view.SetHistory((ArrayList)notification.body);
                    break;
            }
        }
    }
}
