/*
 * Lets RegisterView's button reach LoginManager.OnRegister with the view's four fields as they are
 * when the notification is handled.
 */
using System.Collections.Generic;
using MVC.releaseCollection.gate;

public class RegisterMediator : MVC.entrance.gate.ViewMediator
{
	public RegisterMediator(RegisterView view, uint id = 1) : base(id, view)
	{
	}

	public override IList<uint> listReferNotification()
	{
		return new List<uint> { InstanceNotification.LOGIN_AUTO_REGISTER_ID };
	}

	public override void handleNotification(MVC.interfaces.INotification notification)
	{
		RegisterView _view = _viewComponent as RegisterView;
		if (_view != null)
		{
			// Only LOGIN_AUTO_REGISTER_ID is acted on.
			if (notification.notifyId == InstanceNotification.LOGIN_AUTO_REGISTER_ID)
			{
				ManagerSingleton<LoginManager>.Instance.OnRegister(_view.txtUsername.text, _view.txtPassword.text, _view.txtRePassword.text, _view.txtEmail.text);
			}
		}
	}
}
