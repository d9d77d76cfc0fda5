/*
 * Shows one event row in the list built by EventView.SetEvent. SetData keeps the EventModel and
 * fills the row, and a click on the row's Button asks the owning view to show that event's detail,
 * so view and eventModel must be set before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventItem : MonoBehaviour  
{
	#region CONST
	private const string EVENT_HOT = "HOT";
	private const string EVENT_NEW = "NEW";
	#endregion //CONST

	#region MEMBER
	public Text txtSubject;
	public Text txtDate;
	public Image imageType;
	public GameObject objState;
	public Sprite spr_hot;
	public Sprite spr_new;
	public EventModel eventModel;
	public EventView view;
	#endregion //MEMBER
	
	#region BUILD_IN_FUNCTION
	void Awake() 
	{
		Utility.ChangeFontInObject(gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(()=> {
			ShowMessageDetail();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion //BUILD_IN_FUNCTION

	#region LOAD_DATA_FUNCTION

	public void ShowMessageDetail()
	{
		view.ShowDetailEvent(eventModel.event_id);
	}

	public void SetData(EventModel model)
	{
		eventModel = model;
		txtSubject.text = model.subject.ToUpper();
		// Matching is exact and case-sensitive; any other event_type leaves objState and imageType
		// as the prefab set them.
		if (EVENT_HOT.Equals(model.event_type))
		{
			objState.SetActive(true);
			imageType.sprite = spr_hot;
		}
		else if (EVENT_NEW.Equals(model.event_type))
		{
			objState.SetActive(true);
			imageType.sprite = spr_new;
		}
	}
	#endregion //LOAD_DATA_FUNCTION

}
