/*
 * Connects HelpView to the notification hub under the HELP id: HelpView registers it in Awake and
 * removes it in OnDestroy.
 */
using Commons;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

public class HelpMediator : ViewMediator 
{
	
	public HelpMediator (HelpView view, uint id = (uint)NotifyConstant.HELP): base (id, view)
		{
		}

	public override IList<uint> listReferNotification ()
	{
		return new List<uint> () 
		{ 
			(uint)NotifyConstant.REQUEST_HELP, 
			(uint)NotifyConstant.RESPONSE_HELP
		};
		}

	/// <summary>
	/// REQUEST_HELP starts the fetch in HelpManager, and RESPONSE_HELP passes its body, cast to
	/// ArrayList, to HelpView.SetHelp; a destroyed view drops both.
	/// </summary>
	public override void handleNotification (INotification notification)
	{
		var view = _viewComponent as HelpView;
		if (view != null) 
			{
				switch (notification.notifyId) 
					{
					case (uint)NotifyConstant.REQUEST_HELP:
							{
							ManagerSingleton<HelpManager>.Instance.GetHelp();
							break;
							}
					case (uint)NotifyConstant.RESPONSE_HELP:
							{
							view.SetHelp((System.Collections.ArrayList)notification.body);
							break;
							}
					}
		} 
	}
}
