/*
 * Drives the recharge flows: it fetches payment methods, SMS options, card types and in-app
 * products from the server and hands the replies to the recharge views through IEProxy
 * notifications. The SMS reply is kept in smsData for RechargeSMSView, and the card-type reply is
 * kept in cardData so later requests reuse it. Android store purchases are sent back to the server
 * for verification. OnBillingVerifyCallBack then consumes the product, trims a PlayerPrefs check
 * list and replaces the user info. Init must run before purchases so that store events reach the
 * Android and iOS handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections;
using System;
using MVC.entrance.gate;
using MVC.interfaces;
using System.Collections.Generic;
using Newtonsoft.Json;


public class RechargeManager: ManagerSingleton<RechargeManager>{
	/// <summary>
	/// Card-type reply cached by GetCardType; while it is non-null, GetCardType and GetListCardType
	/// resend it instead of asking the server.
	/// </summary>
	public IDictionary cardData;
	public IDictionary iapData;
	/// <summary>
	/// Whole SMS-type reply from GetListSMS, including the DATA entry that
	/// RechargeSMSView.ShowMobileType and SetData read.
	/// </summary>
	public IDictionary smsData;
	/// <summary>
	/// Set by RechargeView.SetPaymentList from the exchange_rate of the SCRATCH_CARD payment
	/// method.
	/// </summary>
	public float exchangeRateCard;
	private static CallBackResponse api;

	public void HandleOnPurchaseWinPhoneFinished(WP8PurchseResponce responce)
	{
	}

	/// <summary>
	/// Each call adds one more subscription to both store events, so calling it twice makes every
	/// purchase result handled twice.
	/// </summary>
	public void Init(){
		AndroidInAppPurchaseManager.ActionProductPurchased += OnAndroidBillingFinish;
		IOSInAppPurchaseManager.OnTransactionComplete += OnIOSTransactionFinish;
	}

	public void ReHandleOnPurchaseWinPhoneFinished(WP8PurchseResponce responce)
	{
	}

	/// <summary>
	/// Set to true only by HandleOnInitComplete after a successful Windows Phone store init.
	/// </summary>
	private static bool _IsInited = false;
	public static bool IsInited {
		get {
			return _IsInited;
		}
	}

	/// <summary>
	/// On failure it returns before detaching itself, so only a successful init removes the handler
	/// and hides the loading indicator.
	/// </summary>
	private static void HandleOnInitComplete(WP8_InAppsInitResult result)
	{
		Utility.ShowDebugLog("2222222222222 "+result.IsFailed);
		if (result.IsFailed) {
			Utility.ShowErrorLog ("init false");
			return;
		}

		Utility.ShowErrorLog ("init trueeeeeeeeeeee count product" + WP8InAppPurchasesManager.instance.products.Count);
		_IsInited = true;

		WP8InAppPurchasesManager.OnInitComplete -= HandleOnInitComplete;

		IEProxy.sendNotification(MVC.entrance.gate.Notification.HIDE_LOADING); 
	}


	//Android
	//Billing finish----------------------------------------------------------------
	public void OnAndroidBillingFinish(BillingResult result){
		// On success the store receipt and signature go to the Google verify endpoint with the
		// user's credentials, and the reply is handled by OnBillingVerifyCallBack.
		UIManager.Instance.closeWaitting();
		if (result.isSuccess) {
			WWWForm form = new WWWForm();
			form.AddField ("username", GameManager.Instance.userInfo.username);
			form.AddField ("accesstoken", GameManager.Instance.userInfo.accessToken);
			form.AddField ("receipt", result.purchase.originalJson);
			form.AddField ("signature", result.purchase.signature);
			form.AddField ("cp", GameManager.Instance.sys_info.cp);
			ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_GOOGLE_VERIFY_BILLING, form, OnBillingVerifyCallBack);
		} else {
			UIManager.Instance.ShowMessage ("Thanh toán không thành công!");
		}

	}

	/// <summary>
	/// Sends the same verify request as OnAndroidBillingFinish, but takes receipt and signature
	/// from a saved pipe-separated purchase string instead of a live store result.
	/// </summary>
	public void ReRequestBillingAndroid(string billing){
		UIManager.Instance.closeWaitting();
		GooglePurchaseTemplate result = GetGooglePurchaseTemplate (billing);
		WWWForm form = new WWWForm();
		form.AddField ("username", GameManager.Instance.userInfo.username);
		form.AddField ("accesstoken", GameManager.Instance.userInfo.accessToken);
		form.AddField ("receipt", result.originalJson);
		form.AddField ("signature", result.signature);
		form.AddField ("cp", GameManager.Instance.sys_info.cp);
		ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_GOOGLE_VERIFY_BILLING, form, OnBillingVerifyCallBack);

	}

	/// <summary>
	/// Reads fields 2 to 10 of a pipe-separated string and skips fields 0 and 1, so the string
	/// needs at least 11 fields or indexing throws; field 9 must parse as a 64-bit integer. For
	/// "x|y|gold|pkg|pl|o1|st|tk|sig|1500|{...}" the SKU is "gold" and time is 1500.
	/// </summary>
	GooglePurchaseTemplate GetGooglePurchaseTemplate(string data){
		GooglePurchaseTemplate _result = new GooglePurchaseTemplate ();
		var elements = data.Split(new [] { "|" }, StringSplitOptions.None);
		_result.SKU  = elements [2];
		_result.packageName = elements [3];
		_result.developerPayload= elements [4];
		_result.orderId= elements [5];
		_result.SetState (elements [6]);
		_result.token = elements [7];
		_result.signature = elements [8];
		_result.time = Convert.ToInt64(elements [9]);
		_result.originalJson= elements [10];
		return _result;
	}
	//Billing------------------------------------------------------------------------------
	public void GetPaymentList(){
		// The parameters travel in a Hashtable passed as the last argument while the form argument
		// is null; GetListSMS, GetCardType and GetListIAP use the same shape.
		Hashtable form = new Hashtable ();
		form.Add ("cp", GameManager.Instance.sys_info.cp);
		form.Add ("platform",IPSetting.Instance.GetPlatform);
		form.Add ("username",GameManager.Instance.userInfo.username);
		form.Add ("accesstoken",GameManager.Instance.userInfo.accessToken);

		ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_GET_PAYMENT_METHOD_LIST, null, delegate(bool isDone, WWW response, IDictionary json) {
			if(isDone){
				// The DATA array goes unchanged to RechargeMediator, which hands it to
				// RechargeView.SetPaymentList.
				ArrayList arr = json[ServerWeb.DATA]  as ArrayList;

					IEProxy.sendNotification(MVC.entrance.gate.Notification.UPDATE_LIST_METHOD_RECHARGE,arr);	
			}else{
				UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
			}
		}, form);
	}


	//SMS
	public void GetListSMS(string telco){
		Hashtable form = new Hashtable ();
		form.Add("cp",GameManager.Instance.sys_info.cp);
		form.Add("username",GameManager.Instance.userInfo.username);
		form.Add("telco",telco);
		// The waiting indicator opened here is closed first thing in the reply handler, on success
		// or failure.
		UIManager.Instance.showWaitting(String.Empty);
		ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_SMS_TYPE,null,delegate(bool isDone, WWW response, IDictionary json) {
			UIManager.Instance.closeWaitting();
			if(isDone)
			{
				// The whole reply is stored, not just its DATA; the notification then makes
				// RechargeSMSMediator call RechargeSMSView.ShowMobileType.
				smsData = json;

				IEProxy.sendNotification(MVC.entrance.gate.Notification.START_RECHARGE_SMS_MOBILE_TYPE);
			} else
			{
				UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
			}
		},form);
	}

	//CARD
	public void GetCardType(){

		// Only the first successful reply comes from the server; a failed request leaves cardData
		// null, so the next call asks again.
		if (cardData == null) {
			Hashtable form = new Hashtable ();
			form.Add ("cp", GameManager.Instance.sys_info.cp);
			ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_GET_CARD_TYPE, null, delegate(bool isDone, WWW response, IDictionary json) {
				if (isDone) {
					IEProxy.sendNotification(MVC.entrance.gate.Notification.START_RECHARGE_VIEW_CARD,json);
					cardData = json;
				} else {
					UIManager.Instance.ShowMessage ("Kết nối tới máy chủ thất bại!");
				}
			}, form);
		} else {
			IEProxy.sendNotification(MVC.entrance.gate.Notification.START_RECHARGE_VIEW_CARD,cardData);
		}
	}

	public void GetListCardType(){
		if (cardData == null) {
			
		} else {
			IEProxy.sendNotification(MVC.entrance.gate.Notification.UPDATE_LIST_CARD_RECHARGE,cardData);
		}
	}

	/// <summary>
	/// Raises the recharge card.
	/// </summary>
	/// <param name="pin">Pin.</param>
	/// <param name="serial">Serial.</param>
	/// <param name="type">Type.</param>
	public void OnRechargeCard(string pin,string serial,string type){
		// Pin, serial and card type go with the user's credentials to the card charging endpoint;
		// the waiting indicator opens after the request starts and is closed in
		// OnRechargeCardCallback.
		WWWForm form = new WWWForm ();

		form.AddField ("username",GameManager.Instance.userInfo.username);
		form.AddField ("accesstoken",GameManager.Instance.userInfo.accessToken);
		form.AddField ("card_type",type);
		form.AddField ("pin",pin);
		form.AddField ("serial",serial);
		form.AddField ("cp",GameManager.Instance.sys_info.cp);

		ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_CARD_CHARGING, form, OnRechargeCardCallback);
		UIManager.Instance.showWaitting("Vui lòng đợi");

	}

	/// <summary>
	/// Any status other than "1" counts as a failure, and the server's msg is shown only when
	/// present. Status "1" or no status shows nothing; no reply shows the connection error.
	/// </summary>
	private void OnRechargeCardCallback(bool isDone, WWW response, IDictionary json){
		UIManager.Instance.closeWaitting();
		if (isDone) {
			if(json.Contains(ServerWeb.STATUS) && json[ServerWeb.STATUS].ToString() != "1"){
				if(json.Contains("msg")){
					UIManager.Instance.ShowMessage(json["msg"].ToString());
				}
			}
		} else {
			UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
		}
	}

	//IAP----------------------------------------------------
	static void OnStoreKitInitComplete(ISN_Result result) {

		// Detaches itself first so a later StoreKit init does not call it again.
		IOSInAppPurchaseManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;

		if(result.IsSucceeded) {
			Utility.ShowDebugLog ("Inited successfully, Available products count: "+ISN_Singleton<IOSInAppPurchaseManager>.Instance.Products.Count);
		} else {
			Utility.ShowDebugLog("StoreKit Init Failed.  Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Description);
		}
	}


	/// <summary>
	/// Only failures are handled here: the waiting indicator closes and a payment-failed message is
	/// shown, while a successful transaction only closes the indicator.
	/// </summary>
	public void OnIOSTransactionFinish(IOSStoreKitResult result){
		UIManager.Instance.closeWaitting();
		if (!result.IsSucceeded) {
			Utility.ShowDebugLog("result.Error.Description:"+result.Error.Description);
			Utility.ShowDebugLog("result.Receipt:"+result.Receipt);
			UIManager.Instance.ShowMessage("Thanh toán không thành công!");
		}
	}

	public void OnBillingVerifyCallBack(bool isDone, WWW response, IDictionary json){
		UIManager.Instance.closeWaitting();
		if (isDone) {
			// Any status other than "1" ends the handling here, showing the server's msg when
			// present.
			if(json[ServerWeb.STATUS].ToString() != "1"){
				if(json.Contains("msg")){
					UIManager.Instance.ShowMessage(json["msg"].ToString());
				}
				return;
			}
			// The cached check list maps transaction ids to saved pipe-separated purchase strings.
			// On Android, an entry matching the verified transaction is consumed when the store
			// still reports its SKU as purchased. The entry is then removed and the list written
			// back.
			if(json.Contains(ServerWeb.DATA)){
				Hashtable data = json[ServerWeb.DATA]  as Hashtable;
				if(PlayerPrefs.HasKey(Fields.Cache.IAP_CHECK_LIST)){
					var jsonList =PlayerPrefs.GetString(Fields.Cache.IAP_CHECK_LIST);
					Dictionary<string,string> check_list = JsonConvert.DeserializeObject<Dictionary<string,string>>(jsonList);
					if(check_list.ContainsKey(data["transaction_id"].ToString())){
						if(Application.platform == RuntimePlatform.Android){
							GooglePurchaseTemplate _result = GetGooglePurchaseTemplate (check_list[data["transaction_id"].ToString()]);
							if(UM_InAppPurchaseManager.Instance.IsProductPurchased(_result.SKU)){
								Utility.ShowDebugLog("Calling consum.....");
								AndroidInAppPurchaseManager.Instance.Consume(_result.SKU);
							} else {
								Utility.ShowDebugLog("Not calling consum.......");
							}
						}
						check_list.Remove (data["transaction_id"].ToString());
						PlayerPrefs.SetString(Fields.Cache.IAP_CHECK_LIST,JsonConvert.SerializeObject(check_list));
					}
				}
				// The user info object is rebuilt from the DATA table after verification.
				GameManager.Instance.userInfo = new UserInfo (json[ServerWeb.DATA]  as Hashtable);
			}
			// Always true here, since other statuses returned above, so the entire check list key
			// is deleted after the per-transaction update.
			if(json[ServerWeb.STATUS].ToString() == "1"){
				PlayerPrefs.DeleteKey(Fields.Cache.IAP_CHECK_LIST);
			}
			
		} 
	}

	/// <summary>
	/// Detaches itself on the first result; status 0 is only logged as success.
	/// </summary>
	void OnIOSCompleteVerify(IOSStoreKitVerificationResponse result){
		IOSInAppPurchaseManager.OnVerificationComplete -= OnIOSCompleteVerify;
		Utility.ShowDebugLog("On Verify result:"+result.status + ",json:"+result.originalJSON);
		if (result.status == 0) {
			Utility.ShowDebugLog("Verify success....");
		}

	}

	public void GetListIAP(){
		Hashtable form =new Hashtable ();
		// Picks the store name sent to the server for this platform; any platform not listed, such
		// as the editor, is sent as GOOGLE.
		switch (Application.platform) {
		case RuntimePlatform.Android:
			form.Add ("provider", "GOOGLE");
			break;
		case RuntimePlatform.IPhonePlayer:
			form.Add ("provider", "APPLE");
			break;
		case RuntimePlatform.WP8Player:
		case RuntimePlatform.WSAPlayerX64:
		case RuntimePlatform.WSAPlayerX86:
		case RuntimePlatform.WSAPlayerARM:
			form.Add ("provider", "WINPHONE");
			break;
		default:
			form.Add ("provider", "GOOGLE");
			break;
		}
		form.Add ("cp", GameManager.Instance.sys_info.cp);
		ServerWeb.HttpSimpleAuthentication (ServerWeb.URL_GET_IAP_PRODUCT, null, delegate(bool isDone, WWW response, IDictionary json) {
			if(isDone){
				// The in-app window opens on any successful reply, before the product list is
				// rebuilt.
				UIManager.Instance.openWindow("ui_recharge_inapp");
				if(json.Contains(ServerWeb.DATA)){
					// All four product lists are cleared, but only the UltimateMobileSettings list
					// is filled again below.
					UltimateMobileSettings.Instance.InAppProducts.Clear();
					AndroidNativeSettings.Instance.InAppProducts.Clear();
					IOSNativeSettings.Instance.InAppProducts.Clear();
					
					WP8InAppPurchasesManager.instance.products.Clear();
					
					ArrayList data = json[ServerWeb.DATA]  as ArrayList;
					if(data != null)
					{
						Utility.ShowErrorLog("SetData " + data.Count);
					}
					foreach (object o in data) {
						Hashtable hash = o as Hashtable;

						// Each server product uses product_id as its id on every platform; it is
						// consumable only when product_type is exactly "consumer", and a missing
						// product_type leaves it non-consumable.
						UM_InAppProduct product1		= new UM_InAppProduct();
						product1.id 					= hash["product_id"].ToString();
						product1.AndroidId 				= hash["product_id"].ToString();
						product1.WP8Id					= product1.AndroidId;
						product1.IOSId 					= product1.AndroidId;
						product1.IsConsumable 			= false;
						if(hash.ContainsKey("product_type")){
							product1.IsConsumable 			= hash["product_type"].ToString().Equals("consumer");
						}
						product1._price					= hash["price"].ToString();
						product1.Money_Recive			= hash["receive_value"].ToString();
						UltimateMobileSettings.Instance.InAppProducts.Add(product1);
					}

					// The billing connection is started only when not yet initialised. When it is
					// already initialised, the waiting indicator closes and loading is hidden at
					// once; otherwise OnBillingConnectFinishedAction closes the indicator after
					// connecting.
					if (!UM_InAppPurchaseManager.Instance.IsInited) {
						UIManager.Instance.showWaitting ("Vui lòng đợi");
						Utility.ShowDebugLog("Calling init iap.............");
						UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
						UM_InAppPurchaseManager.Instance.Init ();
					} else {
						UIManager.Instance.closeWaitting();
						IEProxy.sendNotification(MVC.entrance.gate.Notification.HIDE_LOADING);
					}
				}
			
			}else{
				UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
			}
		}, form);
	}

	void OnBillingConnectFinishedAction (UM_BillingConnectionResult result){
		UIManager.Instance.closeWaitting();
		// Detaches itself so a later GetListIAP that starts init again does not stack handlers;
		// loading is hidden only on success.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		if(result.isSuccess) {
			Utility.ShowDebugLog("On init billing success...");
			IEProxy.sendNotification(MVC.entrance.gate.Notification.HIDE_LOADING);
		}else{

			UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau");
		}		
	}


}
