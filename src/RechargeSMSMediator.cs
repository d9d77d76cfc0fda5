/*
 * Drives the SMS recharge flow for RechargeSMSView: it asks RechargeManager for SMS options by
 * carrier, shows the carrier picker when they arrive, and reacts to a picked carrier.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;

public class RechargeSMSMediator : ViewMediator {
	/// <summary>
	/// Id 19 must match the id RechargeSMSView.OnDestroy passes to removeMediator.
	/// </summary>
	public RechargeSMSMediator(RechargeSMSView view,uint id = 19):base(id, view){}//UIName.RECHARGE__SMS

	#region Overrides of Mediator
	
	public override IList<uint> listReferNotification()
	{
		return new List<uint>
		{
			Notification.GET_SMS_LIST_RECHARGE,
			Notification.START_RECHARGE_SMS_MOBILE_TYPE,
			Notification.SELECT_MOBILE_TYPE_RECHARGE_SMS
		};
	}
	
	public override void handleNotification(INotification notification)	{
		RechargeSMSView view =  _viewComponent as RechargeSMSView;
		if (view != null) {
			switch (notification.notifyId) {
			case Notification.GET_SMS_LIST_RECHARGE:
				RechargeManager.Instance.GetListSMS(notification.body as string);
				break;
			case Notification.START_RECHARGE_SMS_MOBILE_TYPE:
				view.ShowMobileType();
				break;
			case Notification.SELECT_MOBILE_TYPE_RECHARGE_SMS:
				view.mobileType = (string)notification.body;
				view.dialog.SetActive(false);
				// Picking the extra Khác option fetches SMS options again with that name as
				// carrier; any other pick builds the list from the options already loaded.
				if(view.mobileType.Equals(RechargeSMSView.MOBILE_TYPE_NAME_KHAC)){
					RechargeManager.Instance.GetListSMS(view.mobileType);
				} else {
					view.SetData();
				}
				break;
			default:
				break;
			}
		}
	}
	#endregion
}
