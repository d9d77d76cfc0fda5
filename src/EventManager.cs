/*
 * Fetches the event list: GetEvent calls the event URL without a form, and OnGetEvent forwards the
 * reply's data array as RESPONSE_EVENT.
 */
using System.Collections;
using Commons;
using MVC.entrance.gate;
using UnityEngine;

public class EventManager : ManagerSingleton<EventManager>  
{
	#region BUILD_IN_FUNCTION
	public void GetEvent()
	{
		ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_EVENT, null, OnGetEvent);
	}
	#endregion

	private void OnGetEvent(bool isDone, WWW response, IDictionary json)
	{
		if (isDone)
		{	
			// A successful reply without the data key sends nothing, so EventView's loading
			// spinner stays on.
			if(json.Contains(ServerWeb.DATA))
			{
				var arrayList = json[ServerWeb.DATA] as ArrayList;
				Gate.instance.sendNotification((uint)NotifyConstant.RESPONSE_EVENT, arrayList);
			}
		}
		else
		{
			UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
		}
	}
}
