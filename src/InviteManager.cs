/*
 * Caches the latest invite list and rebroadcasts it as SHOW_INVITE on request; the list is null
 * until SetData is called.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;

public class InviteManager : ManagerSingleton<InviteManager> {

    #region Properties
    public PlayerModel[] inviteModel { get; set; }
    #endregion


    #region Public Methods
    public void SetData(PlayerModel[] model)
    {
        inviteModel = model;
    }

    public void GetDataInvite()
    {
         Gate.instance.sendNotification(PlayerModel.SHOW_INVITE, inviteModel);
    }
    #endregion
}
