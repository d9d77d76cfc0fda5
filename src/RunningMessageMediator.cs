/*
 * Hands running-message models to RunningMessageView, which registers this mediator in Awake under
 * RUNNING_MESSAGE and removes it in OnDestroy.
 */
using Commons;
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;

public class RunningMessageMediator : ViewMediator
{
	public RunningMessageMediator (RunningMessageView view, uint id = (uint) NotifyConstant.RUNNING_MESSAGE): base (id, view)
	{
	}

	public override IList<uint> listReferNotification ()
	{
		return new List<uint>
		{
			(uint)NotifyConstant.RESPONSE_RUNNING_MESSAGE
		};
	}

	public override void handleNotification (INotification notification)
	{
		var view = _viewComponent as RunningMessageView;
		if (view != null)
		{
			switch (notification.notifyId)
				{
				// RESPONSE_RUNNING_MESSAGE is the only notification listed; its body must be a
				// RunningMessageModel, or the cast throws.
				case (uint)NotifyConstant.RESPONSE_RUNNING_MESSAGE:
						{
						RunningMessageModel model = (RunningMessageModel)notification.body;
						view.ShowRunningMessage(model);
						break;
						}
				}
		}
	}
}
