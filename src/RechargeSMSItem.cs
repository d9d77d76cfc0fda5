/*
 * One SMS package row: SetData fills fee, gold and sample text and loads the background image, and
 * a click opens the SMS composer addressed to the package code.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;
using UnityEngine.UI;

public class RechargeSMSItem : MonoBehaviour {
	public RawImage imgBackground;
	public Text lblFee;
	public Text lblGold;
	public Text lblCuPhap;
	RechargeSMSModel smsModel;



	void Start () {
		gameObject.GetComponent<Button>().onClick.AddListener(delegate {
			Utility.ShowDebugLog(smsModel.template);
			Utility.ShowDebugLog(smsModel.code);
			// The template is formatted with the username as {0}; a null template gives an empty
			// message body.
			UM_Composer.Instance.showSMSComposer(string.Format(smsModel.template ?? string.Empty,GameManager.Instance.userInfo.username),new []{smsModel.code});
		});
	}

	public void SetData(RechargeSMSModel  model){
		smsModel = model;
		lblFee.text = Utility.Convert.Chip (model.fee) + " VND";
		lblGold.text = Utility.Convert.Chip (model.gold_value);
		lblCuPhap.text = model.sms_sample;
		ServerWeb.GetImageFromUrl (model.img, null, texture=>{
			// The image arrives later, so the item may already be destroyed; a null texture leaves
			// the background unchanged.
			if (texture != null && !imgBackground.IsDestroyed ()) {
				imgBackground.texture = texture;
				imgBackground.SetNativeSize ();
			}
		});
	}
}
