/*
 * Holds the bet levels, player limit and game id for the create-room form, and sends them as
 * SHOW_LOBBY_CREATE when asked, but only once SetData has supplied a bet list.
 */
using UnityEngine;
using MVC.entrance.gate;
using MVC.interfaces;

public class LobbyCreateMangager : ManagerSingleton<LobbyCreateMangager>
{
    #region Properties

    public long[] lstBet { get; set; }
    public int maxUser { get; set; }
    public byte gameId { get; set; }
    #endregion

    #region Public Methods
    public void SetData(long[] _lstBet, int _maxUser, int _gameId)
    {
        lstBet = _lstBet;
        maxUser = _maxUser;
       
        // byte.Parse throws an OverflowException for ids outside 0 to 255.
        gameId = byte.Parse(_gameId.ToString());
    }

    public void GetData()
    {
        if(lstBet != null)
        {
            Gate.instance.sendNotification(LobbyMediator.SHOW_LOBBY_CREATE, new object[] { lstBet, maxUser, gameId });
        }
    }

    #endregion
}
