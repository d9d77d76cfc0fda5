/*
 * Connects LoginView's notifications to LoginManager: each handled id reads the view's fields at
 * the moment the notification arrives and calls the matching login, register or push-registration
 * method.
 */
using System.Collections.Generic;
using UnityEngine;
using MVC.releaseCollection.gate;
using MVC.interfaces;

public class LoginMediator : MVC.entrance.gate.ViewMediator
{
	public LoginMediator(LoginView view, uint id = 0) : base(id, view)
	{
	}

	public override IList<uint> listReferNotification()
	{
		// The literal 2u has no branch in handleNotification.
		return new List<uint> { InstanceNotification.LOGIN_REGISTER_ID
			, InstanceNotification.LOGIN_GOOGLE_ID
			, 2u
			, InstanceNotification.LOGIN_AUTO_REGISTER_ID
			, InstanceNotification.LOGIN_FACEBOOK_ID
			, InstanceNotification.PUSH_REG_ID
			, InstanceNotification.CONFIRM_FORM_LOGIN
		};
	}

	public override void handleNotification(INotification notification)
	{
		// Nothing runs unless the view is a LoginView.
		LoginView _view = _viewComponent as LoginView;
		if (_view != null)
		{
			uint id = notification.notifyId;
			if (id == InstanceNotification.PUSH_REG_ID)
			{
				ManagerSingleton<LoginManager>.Instance.SendRegistrationId();
			}
			else if (id == InstanceNotification.LOGIN_REGISTER_ID)
			{
				ManagerSingleton<LoginManager>.Instance.OnLoginHttp(_view.txtUserName.text, _view.txtPassword.text);
			}
			else if (id == InstanceNotification.LOGIN_FACEBOOK_ID)
			{
				ManagerSingleton<LoginManager>.Instance.OnLoginFacebook();
			}
			else if (id == InstanceNotification.LOGIN_GOOGLE_ID)
			{
				ManagerSingleton<LoginManager>.Instance.OnLoginGoogle();
			} else if(id == InstanceNotification.CONFIRM_FORM_LOGIN)
			{
				// The notification body is the password to fill in before logging in again.
				_view.ShowFormLogin((string)notification.body);
			}
			else if (id == InstanceNotification.LOGIN_AUTO_REGISTER_ID)
			{
				// Reads the register panel's fields, which OnSendRegister lowercases before
				// sending.
				ManagerSingleton<LoginManager>.Instance.OnRegister(_view.txtReName.text, _view.txtRePass.text, _view.txtReComPass.text, _view.txtReEmail.text);
			}
		}
	}
}
