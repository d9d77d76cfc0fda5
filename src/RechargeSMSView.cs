/*
 * Shows SMS recharge packages for the player's carrier. Start sends the carrier name from
 * GameManager to fetch options. When they arrive, ShowMobileType either asks the player to pick a
 * carrier or goes straight to SetData. SetData turns RechargeManager.smsData into sorted package
 * rows. The mediator is registered in Awake and removed in OnDestroy, so it lives as long as the
 * view.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;
using System.Collections;
using MVC.interfaces;
using UnityEngine.UI;

public class RechargeSMSView : PopupBase {
	public GameObject grid;
	public GameObject dialog;
	public GameObject mobileTypeH1;
	public GameObject mobileTypeH2;
	public GameObject smsItem;
	public GameObject mobileTypeItem;
	/// <summary>
	/// Extra picker entry; RechargeSMSMediator fetches options again with this name instead of
	/// building the list.
	/// </summary>
	public static string MOBILE_TYPE_NAME_KHAC = "Khác";
	public Text txtCuPhap;
	public string mobileType;
	public override string uiName { get {return "ui_recharge_sms";} }
	#region Mono Behaviour
	void Awake(){
		// Registered in Awake so the mediator already listens when Start sends
		// GET_SMS_LIST_RECHARGE.
		Gate.instance.registerMediator(new RechargeSMSMediator(this));
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		Gate.instance.removeMediator(19);
	}
	
	public override void Start ()
	{
		base.Start ();
		OnCarrierNameGetResult (Singleton<GameManager>.Instance.carrerName);
	}
	#endregion
	private void OnCarrierNameGetResult(string result){
		mobileType = result;
		IEProxy.sendNotification (Notification.GET_SMS_LIST_RECHARGE,mobileType);
	}

	public void ShowMobileType(){
		// With a known carrier the picker is skipped. Otherwise the carrier names are the template
		// keys of the first DATA entry. With no templates the list is built without picking, and
		// with no DATA entries nothing is shown.
		if (string.IsNullOrEmpty (mobileType)) {
			ArrayList arr =ManagerSingleton<RechargeManager>.Instance.smsData[ServerWeb.DATA]  as ArrayList;
			if(arr != null && arr.Count > 0){
				Hashtable _hash = arr[0] as Hashtable;
				if(_hash.ContainsKey("templates")){
					Hashtable templates = _hash["templates"]  as Hashtable;
					if(templates.Count > 0){
						GameObject obj;
						int i = 0;
						foreach(DictionaryEntry entry in templates){
							obj = GameObject.Instantiate(mobileTypeItem);
							obj.GetComponent<RechargeMobileTypeItem>().SetData(entry.Key.ToString());
							// Buttons alternate between two rows by index: keys a, b, c go to rows
							// 1, 2, 1, and the trailing Khác button takes row 2 because i is then
							// 3.
							if(i%2 == 0){
								obj.transform.SetParent(mobileTypeH1.transform);
							} else {
								obj.transform.SetParent(mobileTypeH2.transform);
							}
							i++;
							obj.SetActive(true);
						}
						obj = GameObject.Instantiate(mobileTypeItem);
						obj.GetComponent<RechargeMobileTypeItem>().SetData(MOBILE_TYPE_NAME_KHAC);
						if(i%2 == 0){
							obj.transform.SetParent(mobileTypeH1.transform);
						} else {
							obj.transform.SetParent(mobileTypeH2.transform);
						}
						obj.SetActive(true);
						i++;
						dialog.SetActive(true);
					} else {
						SetData();
					}
				} else {
					SetData();
				}
			}

		} else {
			SetData();
		}
	}
	public void SetData(){
		// Nothing is built when the stored reply has no DATA entry.
		if (ManagerSingleton<RechargeManager>.Instance.smsData.Contains (ServerWeb.DATA)) {
			List<RechargeSMSModel> listRechargeOutput = new List<RechargeSMSModel>();
			ArrayList arr = ManagerSingleton<RechargeManager>.Instance.smsData [ServerWeb.DATA] as ArrayList;
			if(arr != null){
				string templates = string.Empty;
				foreach (object o in arr) {
				   Hashtable hash = o as Hashtable;
					RechargeSMSModel model = new RechargeSMSModel();
					model.code=hash["code"].ToString();
					model.fee=hash["fee"].ToString();
					model.gold_value=hash["gold_value"].ToString();
					model.img=hash["img"].ToString();
					if(hash.ContainsKey("sms_sample")){
						model.sms_sample = hash["sms_sample"].ToString();
					}
					if(hash.ContainsKey("template")){
						model.template = hash["template"].ToString();
					}
					if(hash.ContainsKey("sms_sample")){
						model.sms_sample = hash["sms_sample"].ToString();
					}
					// An exact key match for mobileType is taken first, then any key found
					// case-insensitively inside mobileType overrides it; for mobileType "Abc
					// Mobile" the key "abc" matches. With several such keys, the last one
					// enumerated wins.
					if(hash.ContainsKey("templates")){
						model.templates = hash["templates"]  as Hashtable;
						if(model.templates.ContainsKey(mobileType)){
							model.template = model.templates[mobileType].ToString();
						}
						foreach(DictionaryEntry entry in model.templates){
							if(mobileType.ToLower().Contains(entry.Key.ToString().ToLower())){
								model.template = entry.Value.ToString();
							}
						}
						// With templates present and a template found, sms_sample is replaced by the
						// quoted message followed by the code.
						if(model.template != null)
							model.sms_sample =  "'"+string.Format(model.template,GameManager.Instance.userInfo.username)  + "' gửi " +model.code;
						
					}
					 listRechargeOutput.Add (model);
				}
				txtCuPhap.text = templates;
				txtCuPhap.gameObject.SetActive(true);
				// Rows are ordered through Utility.CreateSortList on the fee field before being
				// created under grid.
				listRechargeOutput = Utility.CreateSortList (listRechargeOutput, "fee", true);
				for(int i = 0; i < listRechargeOutput.Count; i ++){
					GameObject obj = GameObject.Instantiate(smsItem);
					obj.GetComponent<RechargeSMSItem>().SetData(listRechargeOutput[i]);
					obj.transform.SetParent(grid.transform);
					obj.SetActive(true);
					// SetParent keeps world scale by default, so local scale is reset to 1 after
					// parenting.
					obj.transform.localScale = new Vector3(1,1,1);
				}
			}
		}
	}
}
