/*
 * One recharge-method button: the gift-code entry hides itself when GameManager.agc is set, and a
 * click either requests in-app products or opens its window by name.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;
using UnityEngine.UI;


public class RechargeTypeItem : MonoBehaviour {

	public string rechargeId;
	public string rechargeView;

	void Start(){
		if (rechargeId == "giftcode") {
			Utility.ShowDebugLog(Singleton<GameManager>.Instance.agc);
			if(Singleton<GameManager>.Instance.agc){
				gameObject.SetActive(false);
			}else{
				gameObject.SetActive(true);
			}
		}
		GetComponent<Button>().onClick.AddListener(delegate {
			// The in-app window is not opened here; GetListIAP opens it after the product list
			// arrives.
			if("ui_recharge_inapp".Equals(rechargeView)){
				IEProxy.sendNotification(Notification.GET_IAP_PRODUCT);
			}else{
				if(!string.IsNullOrEmpty(rechargeView)){
					UIManager.Instance.openWindow(rechargeView);
				}
			}
		});
	}

	

	
}
