/*
 * Routes recharge notifications for RechargeView: list updates go to the view, and requests for
 * payment methods, card types, in-app products and card charging go to RechargeManager.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;
using System.Collections;
using MVC.interfaces;

public class RechargeMediator : ViewMediator {
	/// <summary>
	/// Id 17 must match the id RechargeView.OnDestroy passes to removeMediator.
	/// </summary>
	public RechargeMediator(RechargeView view,uint id = 17):base(id, view){}//UIName.RECHARGE

	#region Overrides of Mediator

	public override IList<uint> listReferNotification()
	{
		// START_RECHARGE_VIEW_CARD is listed but has no case below, so it reaches the default
		// branch.
		return new List<uint>
		{
			Notification.UPDATE_LIST_METHOD_RECHARGE,
			Notification.START_RECHARGE_VIEW_PAYMENT,
			Notification.START_RECHARGE_VIEW_CARD,
			Notification.GET_IAP_PRODUCT,
			Notification.OPEN_POPUP_CHARGE,
			Notification.GET_LIST_CARD,
			Notification.START_RECHARGE_CARD_POPUP


		};
	}
	
	public override void handleNotification(INotification notification)	{
		// Nothing is handled once the view is gone or is of another type.
		RechargeView view =  _viewComponent as RechargeView;
		if (view != null) {
			switch (notification.notifyId) {
			case Notification.UPDATE_LIST_METHOD_RECHARGE:
				view.SetPaymentList(notification.body  as ArrayList);
				break;
			case Notification.START_RECHARGE_VIEW_PAYMENT:
				RechargeManager.Instance.GetPaymentList();
				break;
			case Notification.OPEN_POPUP_CHARGE:
				RechargeManager.Instance.GetCardType();
				break;
			case Notification.GET_IAP_PRODUCT:
				RechargeManager.Instance.GetListIAP();
				break;
			case Notification.GET_LIST_CARD:
				RechargeManager.Instance.GetListCardType();
				break;
			case Notification.START_RECHARGE_CARD_POPUP:
				// The body must be an object array holding pin, serial and card type in that
				// order, the order OnRechargeCard takes them.
				object [] data = (object [])notification.body;
				RechargeManager.Instance.OnRechargeCard(data[0].ToString(),data[1].ToString(),data[2].ToString());
				break;
			default:
				break;
			}
		}
	}
	#endregion
}
