/*
 * RechargeIAPView registers this mediator under id 20u. It subscribes only to notification 185u
 * and answers it by calling the view's SetData, which builds rows from the purchase manager's
 * product list.
 */
using MVC.entrance.gate;
using System.Collections;
using System.Collections.Generic;

public class RechargeIAPMediator : ViewMediator
{
    public RechargeIAPMediator(RechargeIAPView view, uint id = 20u)
        : base(id, view)
    {

    }
    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            185u
        };
    }

    public override void handleNotification(MVC.interfaces.INotification notification)
    {
        var ui = _viewComponent as RechargeIAPView;
        if (ui != null)
        {
            uint notifyId = notification.notifyId;
            switch (notifyId)
            {
                case 185u:
                    ui.SetData();
                    break;
            }
        }
    }
}
