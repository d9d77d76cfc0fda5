using Sfs2X.Entities.Data;
using Sfs2X;
/// <summary>
/// This class define request for joining game
/// </summary>
public class QuickGameRequest : RequestBase {
	public QuickGameRequest ()
	{
		// The game id is taken from the selected hall when the request is built.
		gameId = Singleton<GameManager>.Instance.hallScenceSelect.gameId;
		command=11;
	}

	public int gameId {
		get;
		set;
	}

	public byte command{
		get;
		set;
	}


}
