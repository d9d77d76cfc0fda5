/*
 * Main recharge popup: it enables the method buttons named in the server's payment list, and hides
 * the top-up and transfer buttons when GameManager flags say so.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections;
using MVC.entrance.gate;
using MVC.interfaces;
using UnityEngine.UI;


public class RechargeView : PopupBase {

	public Button btnNapIP;
	public Button btnNapXu;
	public Button btnTransfer;
	public List<RechargeTypeItem> listType = new List<RechargeTypeItem>();
	public override string uiName { get {return "ui_recharge";} }

	#region Mono Behaviour
	void Awake(){
		Gate.instance.registerMediator(new RechargeMediator(this));
		// The mediator must be registered before this notification, since the mediator turns it
		// into RechargeManager.GetPaymentList.
		IEProxy.sendNotification (Notification.START_RECHARGE_VIEW_PAYMENT);
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		Gate.instance.removeMediator(17);
	}

	void CheckShowButton(){
		// The flags only hide buttons; nothing here shows them again.
		if (Singleton<GameManager>.Instance.aitx) {
			btnNapXu.gameObject.SetActive(false);
		}
		if (Singleton<GameManager>.Instance.at) {
			btnTransfer.gameObject.SetActive(false);
		}
	}

	public override void Start ()
	{
		base.Start ();
		CheckShowButton ();
	}
	#endregion


	public void SetPaymentList(ArrayList array){
		if (array != null) {
			foreach (object o in array) {
				Hashtable hash = o as Hashtable;
				if (hash.ContainsKey ("method")) {
					// The first item whose rechargeId appears, ignoring case, in the method name
					// is shown: method "SCRATCH_CARD" matches rechargeId "card". Unmatched items
					// keep their current state.
					RechargeTypeItem rechargeTypeItem = listType.Find(x=>hash["method"].ToString().ToLower().Contains(x.rechargeId.ToLower()));
					if(rechargeTypeItem != null){
						rechargeTypeItem.gameObject.SetActive(true);
					}
					if("SCRATCH_CARD".Equals(hash["method"].ToString())){
						// Only the exact SCRATCH_CARD method sets the card exchange rate in
						// RechargeManager.
						ManagerSingleton<RechargeManager>.Instance.exchangeRateCard = (float)System.Convert.ToDouble(hash["exchange_rate"]);
					}
				}
			}
		}
	}

}
