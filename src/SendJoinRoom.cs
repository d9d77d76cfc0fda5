using Sfs2X.Entities.Data;
using Sfs2X;
/// <summary>
/// This class define request for joining game
/// </summary>
public class SendJoinRoom : RequestBase {
	public SendJoinRoom (int _gameId ,int _id , string _pass)
	{
		// This form leaves gameConfigs null, so no gameConfigs key is sent at all.
		command=31;
		gameId = _gameId;
		roomId = _id;
		pass = _pass;
	}

    //send join room miễn phí
    public SendJoinRoom(int _gameId, int _id, string _pass, byte _gameType)
    {
        //default listener: FREE_ROOM
        command = 31;
        gameId = _gameId;
        roomId = _id;
        pass = _pass;
        // This overload always sends gameConfigs, and it carries only "gameType".
        gameConfigs = new SFSObject();
        gameConfigs.PutByte("gameType", _gameType);
        
    }
    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    /// <value>The command.</value>
    public byte command{
		get;
		set;
	}
    /// <summary>
    /// Gets or sets the pass.
    /// </summary>
    /// <value>The pass.</value>
	public string pass
	{
		get;
		set;
	}

    /// <summary>
    /// Gets or sets the room identifier.
    /// </summary>
    /// <value>The room identifier.</value>
    public int roomId {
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
