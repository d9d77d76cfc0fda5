/*
 * Connects EventView to the notification hub: EventView registers it in Awake under the EVENT id
 * and removes it by that id in OnDestroy.
 */
using Commons;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

public class EventMediator : ViewMediator 
{
	
	public EventMediator (EventView view, uint id = (uint)NotifyConstant.EVENT): base (id, view)
		{
		}

	public override IList<uint> listReferNotification ()
	{
		return new List<uint> () 
		{ 
			(uint)NotifyConstant.REQUEST_EVENT, 
			(uint)NotifyConstant.RESPONSE_EVENT,
			(uint)NotifyConstant.REQUEST_EVENT_DETAIL,
			(uint)NotifyConstant.RESPONSE_EVENT_DETAIL,
		};
		}

	/// <summary>
	/// REQUEST_EVENT starts the fetch in EventManager, and RESPONSE_EVENT hands its body, cast to
	/// ArrayList, to EventView.SetEvent; nothing happens if the view is gone.
	/// </summary>
	public override void handleNotification (INotification notification)
	{
		var view = _viewComponent as EventView;
		if (view != null) 
			{
				switch (notification.notifyId) 
					{
					case (uint)NotifyConstant.REQUEST_EVENT:
							{
							ManagerSingleton<EventManager>.Instance.GetEvent();
							break;
							}
					case (uint)NotifyConstant.RESPONSE_EVENT:
							{
							view.SetEvent((System.Collections.ArrayList)notification.body);
							break;
							}
					}
		} 
	}
}
