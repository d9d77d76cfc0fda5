/*
 * Command 12 request carrying the game id of the hall scene currently selected in GameManager.
 */
using Sfs2X.Entities.Data;
using Sfs2X;

public class GetUserLobby  : ActionBase
{
	public GetUserLobby ()
	{
		command = 12;
		gameId = Singleton<GameManager>.Instance.hallScenceSelect.gameId;
	}

	public int gameId {
		get;
		set;
	}

}
