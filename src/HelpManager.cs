/*
 * Fetches the help list: GetHelp calls the help URL without a form, and OnGetHelp forwards the
 * reply's data array as RESPONSE_HELP.
 */
using System.Collections;
using Commons;
using MVC.entrance.gate;
using UnityEngine;

public class HelpManager : ManagerSingleton<HelpManager>  
{
	#region BUILD_IN_FUNCTION
	public void GetHelp()
	{
		ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_HELP, null, OnGetHelp, null);
	}
	#endregion

	private void OnGetHelp(bool isDone, WWW response, IDictionary json)
	{
		if (isDone)
		{	
			// A successful reply without the data key sends nothing, leaving HelpView's spinner
			// on.
			if(json.Contains(ServerWeb.DATA))
			{
				var arrayList = json[ServerWeb.DATA] as ArrayList;
				Gate.instance.sendNotification((uint)NotifyConstant.RESPONSE_HELP, arrayList);
			}
		}
		else
		{
			UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
		}
	}
}
