/*
 * Connects RechargeCardView to the gate under id 18u. Each notification it subscribes to has its
 * body cast to the expected type and passed to the view. Nothing happens if the stored view
 * component is not a RechargeCardView.
 */
using System.Collections;
using System.Collections.Generic;
using MVC.entrance.gate;

public class RechargeCardMediator: ViewMediator
{

	public RechargeCardMediator(RechargeCardView view, uint id = 18u) : base(id,view)
    {

    }
    /// <summary>
    /// UPDATE_LIST_CARD_RECHARGE and START_RECHARGE_VIEW_CARD both reach SetCardType, which appends items, so each delivery adds another set.
    /// </summary>
    public override IList<uint> listReferNotification()
    {
		return new List<uint> () {
			Notification.UPDATE_LIST_CARD_RECHARGE,
			189u,
			Notification.START_RECHARGE_VIEW_CARD
		};
    }

    public override void handleNotification(MVC.interfaces.INotification notification)
    {
		RechargeCardView rechargeCardView = _viewComponent as RechargeCardView;
        if (rechargeCardView != null)
        {
            switch (notification.notifyId)
            {
				case Notification.UPDATE_LIST_CARD_RECHARGE:
                    rechargeCardView.SetCardType((System.Collections.IDictionary)notification.body);
					break;
				// 189u carries the clicked RechargeCardItem, which that item's own click handler
				// sends.
				case 189u:
					rechargeCardView.OnSelectCardType((RechargeCardItem)notification.body);
					break;
				
                case Notification.START_RECHARGE_VIEW_CARD:
                    rechargeCardView.SetCardType((System.Collections.IDictionary)notification.body);
                        break;
				
                default:
                    break;
            }
        }
    }
}
