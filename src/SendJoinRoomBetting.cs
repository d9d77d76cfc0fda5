using Sfs2X.Entities.Data;
using Sfs2X;
/// <summary>
/// This class define request for joining room by betting
/// </summary>
public class SendJoinRoomBetting : RequestBase {
	public SendJoinRoomBetting (int _gameId, long _money, string _currency,bool _isSolo)
	{
		command = 37;
		gameId = _gameId;
        gameConfigs = new SFSObject();
        gameConfigs.PutLong("betting", _money);
        gameConfigs.PutUtfString("currency", _currency);
        // For game 19 the same flag is sent as "acceptUTron" instead of "isSolo", so only one of
        // the two keys ever goes out.
        if (_gameId != 19)
        {
            gameConfigs.PutBool("isSolo", _isSolo);
        } else
        {
            gameConfigs.PutBool("acceptUTron", _isSolo);
        }
    }

    /// <summary>
    /// request speacil for nghe
    /// </summary>
    /// <param name="_gameId"></param>
    /// <param name="_money"></param>
    /// <param name="_currency"></param>
    /// <param name="_isSolo"></param>
    /// <param name="_type">type = 0 -đánh ký gửi</param>

    public SendJoinRoomBetting(int _gameId, long _money, string _currency, bool _isSolo,byte _type)
    {
        command = 37;
        gameId = _gameId;
        gameConfigs = new SFSObject();
        gameConfigs.PutLong("betting", _money);
        gameConfigs.PutUtfString("currency", _currency);
        // This overload always writes "isSolo", even for game 19, and also adds "gameType".
        gameConfigs.PutBool("isSolo", _isSolo);
        gameConfigs.PutByte("gameType", _type);
    }
    public byte command{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the game identifier.
	/// </summary>
	/// <value>The game identifier.</value>
	public int gameId {
		get;
		set;
	}
		
	
	public SFSObject gameConfigs {
		get;
		set;
	}


}
