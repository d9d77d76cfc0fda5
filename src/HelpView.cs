/*
 * Popup with three tabs: help, contact and feedback. Start wires every button, sends REQUEST_HELP
 * and fills the contact text from GameManager. HelpMediator passes the reply to SetHelp, which
 * turns it into HelpItem rows whose clicks open the detail panel. The feedback tab checks both
 * fields, posts them with the user's name and token, and reports the server's status.
 */
using System.Collections;
using Commons;
using UnityEngine;
using MVC.entrance.gate;
using UnityEngine.UI;

public class HelpView : PopupBase 
{
	#region MEMBER
	public override string uiName {
			get {
			return "ui_help";
		}
	}
	public GameObject uiContentHelp;
	public GameObject uiListHelp;
	public GameObject uiHelp;
	public GameObject uiContact;
	public GameObject uiFeedback;
	public GameObject loading;
	public Text txtContentHelp;
	public Text txtSubjectHelp;
	public Text txtContact;
	public GameObject helpItemPrefab;
	public GameObject imgDuocChon;
	public Button btnThoat;

	public Button btnShowHelp;
	public Button btnShowContact;
	public Button btnShowFeedback;
	public ScrollRect scr;

	#region FEEDBACK
	public Button btnSendFieldBack;
	public InputField inputTitle;
	public InputField inputConten;
	#endregion //FEEDBACK

	/// <summary>
	/// Maps help_id to its HelpItem; SetHelp only builds rows while it is empty, so a second reply
	/// adds nothing.
	/// </summary>
	Hashtable hashHelp;
	#endregion //MEMBER
	

	#region BUILD_IN_FUNCTION
	void Awake() 
	{
		Utility.ChangeFontInObject(gameObject);
		Gate.instance.registerMediator (new HelpMediator (this));
	}

	public override void Start()
	{
		btnSendFieldBack.onClick.AddListener(()=> {
			OnClickSendFieldBack();
		});

		// btnClose comes from PopupBase; only its first entry is wired here.
		btnClose[0].onClick.AddListener(()=> {
			OnClose();
		});

		btnThoat.onClick.AddListener(()=> {
			OnCloseHelpDetail();
		});

		btnShowHelp.onClick.AddListener(()=> {
			uiHelp.SetActive(true);
			uiContact.SetActive(false);
			uiFeedback.SetActive(false);
			// imgDuocChon is moved under the chosen tab button and centred on x while keeping its
			// y, so it travels with the selected button.
			imgDuocChon.transform.SetParent(btnShowHelp.transform);
			imgDuocChon.transform.localPosition = new Vector3(0,imgDuocChon.transform.localPosition.y,0);
		});

		btnShowContact.onClick.AddListener(()=> {
			uiHelp.SetActive(false);
			uiContact.SetActive(true);
			uiFeedback.SetActive(false);
			imgDuocChon.transform.SetParent(btnShowContact.transform);
			imgDuocChon.transform.localPosition = new Vector3(0,imgDuocChon.transform.localPosition.y,0);
			// Contact and feedback also hide the help detail panel; the help tab leaves it as it
			// was.
			uiContentHelp.SetActive(false);
		});

		btnShowFeedback.onClick.AddListener(()=> {
			uiHelp.SetActive(false);
			uiContact.SetActive(false);
			uiFeedback.SetActive(true);
			imgDuocChon.transform.SetParent(btnShowFeedback.transform);
			imgDuocChon.transform.localPosition = new Vector3(0,imgDuocChon.transform.localPosition.y,0);
			uiContentHelp.SetActive(false);
		});

		// Created before REQUEST_HELP is sent, since SetHelp tests its count.
		hashHelp = new Hashtable();
		Gate.instance.sendNotification((uint)NotifyConstant.REQUEST_HELP);
		iTween.RotateBy(loading,iTween.Hash("z",360,"speed",20f,"looptype","loop"));

		// Contact text is set only when GameManager already holds contact data; otherwise
		// txtContact keeps its prefab text.
		if (Singleton<GameManager>.Instance.contact != null)
		{
			txtContact.text = "Địa chỉ: " +Singleton<GameManager>.Instance.contact.address + "\n" +
				      		  "Email: " + Singleton<GameManager>.Instance.contact.email + "\n" +
				      		  "Hotline: " + Singleton<GameManager>.Instance.contact.mobile;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Gate.instance.removeMediator ((uint)NotifyConstant.HELP);	
	}

	private void OnClickSendFieldBack()
	{
		// Both fields must be non-empty; whitespace alone passes these checks.
		if (inputTitle.text.Length <= 0)
		{
			UIManager.Instance.ShowWarning("Bạn chưa nhập Tiêu Đề thư!");
			return;
		}

		if (inputConten.text.Length <= 0)
		{
			UIManager.Instance.ShowWarning("Bạn chưa nhập nội dung thư!");
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField("username", Singleton<GameManager>.Instance.userInfo.username);
		form.AddField("subject", inputTitle.text);
		form.AddField("content", inputConten.text);
		form.AddField("accesstoken", Singleton<GameManager>.Instance.userInfo.accessToken);

		// OnSendFeedbackResponse closes this overlay on every outcome.
		UIManager.Instance.showWaitting(string.Empty);
		
		ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_SEND_FIELDBACK, form, OnSendFeedbackResponse);
	}

	private void OnSendFeedbackResponse(bool isDone, WWW response, IDictionary json)
	{
		UIManager.Instance.closeWaitting();
		if (isDone)
		{
			// A reply without a status key shows nothing besides closing the waiting overlay.
			if (json.Contains(ServerWeb.STATUS))
			{
				int status = int.Parse(json[ServerWeb.STATUS].ToString());
				// Status 1 is success and clears both fields; any other value shows the server's
				// msg, or a fixed fallback, and logs it.
				if (status == 1)
				{
					UIManager.Instance.ShowMessage("Cảm ơn bạn đã góp ý!");
					inputTitle.text = string.Empty;
					inputConten.text = string.Empty;
				}
				else
				{
					string error = "Không thành công";
					if (json.Contains(ServerWeb.MSG))
					{
						error = json[ServerWeb.MSG].ToString();
					}
					
					UIManager.Instance.ShowMessage(error);

					Utility.ShowDebugLog("Error authen:" + error);
				}
			}
		}
		else
		{
			// isDone false means the request itself failed, reported with a fixed message.
			UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
		}
	}
	#endregion //BUILD_IN_FUNCTION
	
	#region LOAD_DATA_FUNCTION
	/// <summary>
	/// Method to receive data from BE
	/// </summary>
	/// <param name="arrayList">Array list.</param>
	public void SetHelp(ArrayList arrayList)
	{
		// Reverses the server order in place, so the last entry becomes the first row.
		arrayList.Reverse();
		if (hashHelp != null && hashHelp.Count == 0)
		{
			loading.SetActive(false);
			if (arrayList != null && arrayList.Count > 0)
			{
				for(int i = 0; i< arrayList.Count; i++)
				{
					var entry = (Hashtable)arrayList[i];
					var model  = new HelpModel();
					model.help_id = entry["help_id"].ToString();
					model.subject = entry["subject"].ToString();
					model.content = entry["content"].ToString();
					
					GameObject obj= Instantiate(helpItemPrefab);
					// Even rows, 0, 2, 4 and so on, get a 210/255 grey tint for striping.
					if (i%2 == 0)
					{
						obj.GetComponent<Image>().color = new Color(210/255f,210/255f,210/255f);
					}
					HelpItem item = obj.GetComponent<HelpItem>();
					item.view = this;
					item.SetData(model);
					// Rows are parented straight to uiListHelp, and localScale is reset to 1 after
					// parenting.
					obj.transform.SetParent(uiListHelp.transform);
					obj.transform.localScale = new Vector3(1,1,1);
					// A repeated help_id makes Hashtable.Add throw, so later entries get no rows.
					hashHelp.Add(model.help_id,item);
				}
			}
		}
	}

	/// <summary>
	/// Show dialog to review detail of help
	/// </summary>
	/// <param name="contentHelp">Help content.</param>
	public void ShowDetailHelp(string contentHelp)
	{	
		uiContentHelp.SetActive(true);
		uiHelp.SetActive(false);
		txtContentHelp.text = contentHelp;
		// Scrolls the detail panel to its top, since a normalizedPosition y of 1 is the top edge.
		uiContentHelp.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0,1);
	}	
	#endregion //LOAD_DATA_FUNCTION

	#region SESSION_BUTTONS
	private void OnCloseHelpDetail()
	{
		uiContentHelp.SetActive(false);
		uiHelp.SetActive(true);
	}


	#endregion // SESSION_BUTTONS
}
