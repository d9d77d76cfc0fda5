/*
 * A carrier button in the SMS recharge dialog that sends its carrier name to RechargeSMSMediator
 * when clicked.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;
using UnityEngine.UI;

public class RechargeMobileTypeItem : MonoBehaviour {
	[HideInInspector]
	public string typeCard;
	public Text txtTitle;
	public float ratio;
	public GameObject obj;

	void Start () {

		obj.SetActive (false);

		GetComponent<Button>().onClick.AddListener(delegate {
			if(!string.IsNullOrEmpty(typeCard)){
				IEProxy.sendNotification(Notification.SELECT_MOBILE_TYPE_RECHARGE_SMS,typeCard);
			}
		});
	}
	
	public void SetData(string type){
		typeCard = type;
		// The label is upper-cased but typeCard keeps the raw name, so "abc" shows as "ABC" yet is
		// sent as "abc".
		txtTitle.text = type.ToUpper ();
	}
	

}
