/*
 * Popup that lists events and shows one event's detail. Start sends REQUEST_EVENT and spins a
 * loading icon, and EventMediator passes the reply to SetEvent, which builds one EventItem row per
 * entry, keyed by event_id in hashEvent. Row clicks and a preset event_id both open
 * ShowDetailEvent. When the detail panel is open, OnClose returns to the list; otherwise it closes
 * the window.
 */
using System.Collections;
using Commons;
using UnityEngine;
using MVC.entrance.gate;
using UnityEngine.UI;

public class EventView : PopupBase 
{
	#region MEMBER
	public override string uiName {
			get {
			return "ui_event";
		}
	}
	public GameObject content;
	public GameObject ui_content_event;
	public GameObject ui_list_event;
	public GameObject loading;
	public Text txtContentEvent;
	public Text txtSubjectEvent;
	public GameObject eventItemPrefab;

	/// <summary>
	/// Maps event_id to its EventItem; it is empty until the first SetEvent, and SetEvent only
	/// builds rows while it is empty.
	/// </summary>
	Hashtable hashEvent;

	/// <summary>
	/// Event to open once data arrives, set from outside after the window opens, as
	/// RunningMessageView does.
	/// </summary>
	public string event_id = string.Empty;

	private bool hasNew;
	#endregion //MEMBER


	

	#region BUILD_IN_FUNCTION

	void Awake() 
	{
		Utility.ChangeFontInObject(gameObject);
		Gate.instance.registerMediator (new EventMediator (this));
	}

	public override void Start()
	{
		base.Start();
		hashEvent = new Hashtable();
		Gate.instance.sendNotification((uint)NotifyConstant.REQUEST_EVENT);
		// Spins the loading object around z without end; SetEvent hides it when the list arrives.
		iTween.RotateBy(loading,iTween.Hash("z",360,"speed",20f,"looptype","loop"));

		if (Singleton<GameManager>.Instance.fromLogin) {
			if (content.transform.childCount == 0 || !hasNew)
				{
					OnClose();
					Singleton<GameManager>.Instance.fromLogin = false;
				}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Gate.instance.removeMediator ((uint)NotifyConstant.EVENT);	
	}
	#endregion //BUILD_IN_FUNCTION
	
	#region LOAD_DATA_FUNCTION

	/// <summary>
	/// Method to receive data from BE
	/// </summary>
	/// <param name="arrayList">Array list.</param>
	public void SetEvent(ArrayList arrayList)
	{
		// Reverses the server order in place, so the last entry becomes row 0.
		arrayList.Reverse();
		if (hashEvent != null && hashEvent.Count == 0)
		{
			loading.SetActive(false);
			if (arrayList != null && arrayList.Count > 0)
			{
				for(int i = 0; i< arrayList.Count; i++)
				{
					var entry = (Hashtable)arrayList[i];
					var model  = new EventModel();
					model.created_time = Utility.Convert.StringToTime(entry["created_time"].ToString(),"vi-VN");
					model.event_id = entry["event_id"].ToString();
					model.subject = entry["subject"].ToString();
					model.content = entry["content"].ToString();
					model.event_type = entry["event_type"].ToString();

					if ("NEW".Equals(model.event_type))
					{
						hasNew = true;
					}

					GameObject obj= Instantiate(eventItemPrefab);
					// Even rows, 0, 2, 4 and so on, get a grey tint of 210/255 on each channel for
					// striping.
					if (i%2 == 0)
					{
						obj.GetComponent<Image>().color = new Color(210/255f,210/255f,210/255f);
					}
					EventItem item = obj.GetComponent<EventItem>();
					item.view = this;
					item.SetData(model);
					obj.transform.SetParent(content.transform);
					obj.transform.localScale = new Vector3(1,1,1);

					// Hashtable.Add throws on a repeated event_id, which stops the loop and leaves
					// later entries without rows.
					hashEvent.Add(model.event_id,item);
				}
			}
		}

		if (!string.Empty.Equals(event_id))
		{
			ShowDetailEvent(event_id);
		}

		Singleton<GameManager>.Instance.fromLogin = false;

		if (Singleton<GameManager>.Instance.fromLogin) {
			if (!hasNew || arrayList.Count == 0)
				{
					OnClose();
				}
		}
	}

	/// <summary>
	/// Show dialog to review detail of event
	/// </summary>
	/// <param name="event_id">Event identifier.</param>
	public void ShowDetailEvent(string event_id)
	{	
		ui_list_event.SetActive(false);
		ui_content_event.SetActive(true);

		// Indexing a Hashtable with an unknown key yields null, so an unknown id opens the detail
		// panel with its previous text.
		EventItem item = (EventItem)hashEvent[event_id];

		if (item != null)
		{
			txtSubjectEvent.text = item.eventModel.subject.ToUpper();
			txtContentEvent.text = item.eventModel.content;
		}

		GameObject uiNoiDungEvent = ui_content_event.transform.FindChild("NoiDungEvent").gameObject;
        if (uiNoiDungEvent != null)
        {
            uiNoiDungEvent.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0,1);
        }
	}	
	#endregion //LOAD_DATA_FUNCTION

	#region SESSION_BUTTONS

public override void OnClose ()
{
	if (ui_content_event.activeSelf)
	{
		ui_content_event.SetActive(false);
		ui_list_event.SetActive(true);
	}
	else
	{
		UIManager.Instance.closeWindow(uiName,true);
	}
}

	#endregion // SESSION_BUTTONS
}
