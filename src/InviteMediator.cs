/*
 * Connects the invite view to InviteManager. A GET_INVITE_TABLE notification makes the manager
 * rebroadcast its cached list as SHOW_INVITE, which this mediator hands to the view's ShowData.
 * Both steps pass through the Gate, and the mediator registers under default id 11.
 */
using MVC.entrance.gate;
using System.Collections.Generic;
using MVC.interfaces;

public class InviteMediator : ViewMediator
{
    #region properties

    #endregion

    #region Public Methods

    public InviteMediator(InviteView view, uint id = 11) : base(id, view)
    {

    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            PlayerModel.SHOW_INVITE,
            PlayerModel.GET_INVITE_TABLE,
        };
    }

    public override void handleNotification(INotification notification)
    {
        InviteView view = viewComponent as InviteView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case PlayerModel.GET_INVITE_TABLE:
                    InviteManager.Instance.GetDataInvite();
                    break;
                case PlayerModel.SHOW_INVITE:
                    // The body is the manager's cached PlayerModel array, which is null if SetData
                    // was never called.
                    view.ShowData((PlayerModel[])notification.body);
                    break;
            }
        }
        #endregion
    }
}
