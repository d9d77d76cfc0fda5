/*
 * Shows one help row: SetData keeps the HelpModel and writes its upper-cased subject, and a click
 * on the row's Button passes the stored content to HelpView.ShowDetailHelp, so view must be set
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpItem : MonoBehaviour
{
	#region MEMBER
	public HelpView view;
	private HelpModel helpModel;
	public Text txtSubject;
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
			ShowHelpDetail();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion //BUILD_IN_FUNCTION

	#region LOAD_DATA_FUNCTION

	public void ShowHelpDetail()
	{
		view.ShowDetailHelp(helpModel.content);
	}

	public void SetData(HelpModel model)
	{
		helpModel = model;
		txtSubject.text = model.subject.ToUpper();
	}
	#endregion //LOAD_DATA_FUNCTION

}
