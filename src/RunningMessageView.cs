/*
 * Scrolls banner messages across the screen from two queues, in-game and other, and other messages
 * take priority. ShowRunningMessage(model) queues a model and, when nothing is running, starts an
 * iTween move of txtRunning to the left. Each move ends in ResetTextPosition, which counts passes,
 * advances the queues and replays through the parameterless ShowRunningMessage until both current
 * messages are null. Tapping the background acts on the current other message's target.
 */
using Commons;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using MVC.entrance.gate;

public class RunningMessageView : MonoBehaviour 
{
	#region MEMBER
	public GameObject txtRunning;

	public GameObject background;
	public string id;
	Queue<RunningMessageModel> inGameMessage;
	Queue<RunningMessageModel> otherModels;
	RunningMessageModel currentInGameMessage;
	RunningMessageModel currentOther;
	/// <summary>
	/// Passes already made by the current message of each kind; reset to 0 when that message is
	/// replaced.
	/// </summary>
	int countInGameMessage = 0;
	int countOther = 0;
	/// <summary>
	/// True while a scroll is under way, so new models only queue up instead of starting another
	/// move.
	/// </summary>
	bool isHasRunning;
	#endregion //MEMBER
	
	#region BUILD_IN_FUNCTION
	void Awake() 
	{
		Utility.ChangeFontInObject(gameObject);
		Gate.instance.registerMediator (new RunningMessageMediator (this));
	}
	// Use this for initialization
	public void Start () 
	{
		inGameMessage = new Queue<RunningMessageModel>();
		otherModels = new Queue<RunningMessageModel>();

		background.GetComponent<Button>().onClick.AddListener(()=>{
			ShowDetail();
		});
	}

	private void OnDestroy()
	{
		Gate.instance.removeMediator((uint)NotifyConstant.RUNNING_MESSAGE);
	}
	
	private void ShowDetail()
	{
		if (currentOther != null)
		{	
			// mess_deposit opens the mail window and fills it from targetId; open_web opens
			// targetId plus '#' and the username; event opens the event popup and presets its
			// event_id.
			if ("mess_deposit".Equals(currentOther.target))
			{
				UIManager.Instance.openWindow("ui_mail");
				GameObject obj = GameObject.Find("ui_mail");
				if(obj != null)
				{
					// targetId must hold at least three ']'-separated parts, or indexing throws.
					// Each part is trimmed and loses its first character, so '[a] [b] [c]' gives
					// a, b and c.
					string[] ar = currentOther.targetId.Split(']');
					string title = ar[0].Trim().Substring(1);
					string from = ar[1].Trim().Substring(1);
					string noidung = ar[2].Trim().Substring(1);
					obj.GetComponent<MessageView>().not_load_message = true;
					obj.GetComponent<MessageView>().loading.SetActive(false);
					obj.GetComponent<MessageView>().ShowUiGuiThu(title,from,string.Empty);
					obj.GetComponent<MessageView>().btnSearchFriend.gameObject.SetActive(false);
					obj.GetComponent<MessageView>().btnHuongDan.gameObject.SetActive(true);
					obj.GetComponent<MessageView>().btnHuongDan.onClick.AddListener(()=> {
						UIManager.Instance.ShowMessage(noidung);
					});
				}			
			}
			else if ("open_web".Equals(currentOther.target))
			{
                Application.OpenURL(currentOther.targetId + "#" + Singleton<GameManager>.Instance.userInfo.username);
			}
			else if ("event".Equals(currentOther.target))
			{
                UIManager.Instance.openWindow("ui_event");
                GameObject obj = GameObject.Find("ui_event");
                if (obj != null)
                {
                    // Set after openWindow, so EventView.SetEvent finds it when the list arrives
                    // and opens that event's detail.
                    obj.GetComponent<EventView>().event_id = currentOther.targetId;
                }
			}
		}
	}

	public void ShowRunningMessage(RunningMessageModel model)
	{	
		if (Singleton<GameManager>.Instance.arms) return;
		background.SetActive(true);
		if (!inGameMessage.Contains(model))
		{
			if (model.isIngame)
			{
				inGameMessage.Enqueue(model);
			}
			else
			{
				otherModels.Enqueue(model);
			}
		}

		if (!isHasRunning)
		{
			isHasRunning = true;
			// Starts from the head of the queue for this model's kind; the text and tap target
			// still come from the model passed in.
			if (model.isIngame)
			{
				currentInGameMessage = inGameMessage.Dequeue();
			}
			else
			{
				currentOther = otherModels.Dequeue();
			}

			if (!string.IsNullOrEmpty(model.content))
			{
				txtRunning.GetComponent<Text>().text = model.content;

				if ("none".Equals(model.target))
				{
					background.GetComponent<Button>().interactable = false;
				}
				else
				{
					background.GetComponent<Button>().interactable = true;
					id = model.targetId;
				}
			}
			// Moves txtRunning in local space, at speed 75, to x equal to minus its preferred
			// width, so the whole text passes the left edge; iTween then calls ResetTextPosition
			// on this object.
			iTween.MoveTo(txtRunning, iTween.Hash("x",-(txtRunning.GetComponent<Text>().preferredWidth),"speed",75,"islocal",true,"oncomplete","ResetTextPosition","easetype",iTween.EaseType.linear,"oncompletetarget",gameObject));
		}  
	}

	/// <summary>
	/// Replays the current message, and the non-in-game one wins. Text and tap target are set only
	/// on the first pass (count 0), or when another message cleared them. Later passes reuse them.
	/// </summary>
	public void ShowRunningMessage()
	{   
		background.SetActive(true);
		if (currentOther != null)
		{	
			if ((countOther== 0)
				&& !string.IsNullOrEmpty(currentOther.content))
			{
				txtRunning.GetComponent<Text>().text = currentOther.content;

				if ("none".Equals(currentOther.target))
				{
					background.GetComponent<Button>().interactable = false;
				}
				else
				{
					background.GetComponent<Button>().interactable = true;
					id = currentOther.targetId;
				}
			}
			isHasRunning = true;		
			iTween.MoveTo(txtRunning, iTween.Hash("x",-(txtRunning.GetComponent<Text>().preferredWidth),"speed",75,"islocal",true,"oncomplete","ResetTextPosition","easetype",iTween.EaseType.linear,"oncompletetarget",gameObject));
		}
		else if (currentInGameMessage != null)
		{	
			if ((countInGameMessage== 0 || string.IsNullOrEmpty(txtRunning.GetComponent<Text>().text))
				&& !string.IsNullOrEmpty(currentInGameMessage.content))
			{
				txtRunning.GetComponent<Text>().text = currentInGameMessage.content;

				if ("none".Equals(currentInGameMessage.target))
				{
					background.GetComponent<Button>().interactable = false;
				}
				else
				{
					background.GetComponent<Button>().interactable = true;
					id = currentInGameMessage.targetId;
				}
			}
			isHasRunning = true;		
			iTween.MoveTo(txtRunning, iTween.Hash("x",-(txtRunning.GetComponent<Text>().preferredWidth),"speed",75,"islocal",true,"oncomplete","ResetTextPosition","easetype",iTween.EaseType.linear,"oncompletetarget",gameObject));
		}
	}

	private void ResetTextPosition()
	{
		if (currentOther != null)
		{
			countOther++;
			// A number of 0 means 3 passes. For example, a number of 2 ends the message after its
			// second scroll, and then the next queued other message, or null, takes its place.
			if (countOther >= ((currentOther.number == 0) ? 3 : currentOther.number))
			{
				currentOther = otherModels.Any()?otherModels.Dequeue():null;
				countOther = 0;
				txtRunning.GetComponent<Text>().text = string.Empty;
				background.GetComponent<Button>().interactable = false;
			}
		}
		else if (otherModels.Any())
		{
			currentOther = otherModels.Dequeue();
			countOther = 0;
			txtRunning.GetComponent<Text>().text = string.Empty;
			background.GetComponent<Button>().interactable = false;
		}
		else
		{
			countInGameMessage++;
			if (currentInGameMessage != null)
			{
				if (countInGameMessage >= ((currentInGameMessage.number == 0) ? 3 : currentInGameMessage.number))
				{
					currentInGameMessage = inGameMessage.Any()?inGameMessage.Dequeue():null;
					countInGameMessage = 0;
					txtRunning.GetComponent<Text>().text = string.Empty;
					background.GetComponent<Button>().interactable = false;
				}
			}	
		}

        // Puts the text back at local x 600, its start point for the next leftward move, and hides
        // the background until the next pass.
        txtRunning.transform.localPosition = new Vector3(600, txtRunning.transform.localPosition.y, txtRunning.transform.localPosition.z);
        background.SetActive(false);
		
		// Replays while either current message remains; otherwise clears isHasRunning so the next
		// model starts a new scroll.
		if (currentInGameMessage != null || currentOther != null)
		{
			ShowRunningMessage();
		}
		else
		{
			isHasRunning = false;
		}

	}
	#endregion //BUILD_IN_FUNCTION
}
