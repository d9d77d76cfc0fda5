/*
 * Routes SmartFoxServer extension responses to the mini-game managers by command name, and sends
 * the request that creates a mini-game room.
 */
using System;
using System.Collections.Generic;
using Fields;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

public class MainMiniGameManager : ManagerSingleton<MainMiniGameManager>, IDisposable, IRoom
{

    public List<IPlayer> playersInRoom
    {
        // Always null.
        get { return null; }
    }

    #region Event Handler
    public void Dispose()
    {
       
    }

    public void OnEventHandler(BaseEvent evt)
    {
        if (evt.Type == SFSEvent.EXTENSION_RESPONSE)
        {

            SFSObject response = (SFSObject)evt.Params["params"];

            LobbyModel lobbyModel = SFSDataModelFactory.CreateDataModel<LobbyModel>(response);
            // Only TaiXiu, MiniPoker and Wheel are forwarded, each with the whole event; any other
            // command is ignored.
            switch ((string)evt.Params["cmd"])
            {
                case "TaiXiu":
                    GamePlayBase<MiniGameTaiXiuManager>.Instance.OnEventHandler(evt);
                    break;
                case "MiniPoker":
                    GamePlayBase<MiniPokerManager>.Instance.OnEventHandler(evt);
                    break;
                case "Wheel":
                    GamePlayBase<VongQuayManager>.Instance.OnEventHandler(evt);
                    break;
            }
        }
    }

    public void OnJoinZoom(Room room)
    {
     }
    #endregion
    public void CreateMiniGameRoom(int _id)
    {
        // Sends _id in an extension request and returns without waiting for a reply.
        NetworkEngine.SendExtentionRequest(new CreatNuoiGaRoomRequest(_id));
    }
}
