/*
 * Create-room request, command 21, whose gameConfigs holds betting and maxPlayers, plus gameType
 * when it differs from the default 3.
 */
using Sfs2X.Entities.Data;
using Sfs2X;
public class CreateRoomRequest : RequestBase
{
	public CreateRoomRequest (int _id ,string _name , string _pass , long _bet, int _maxPlayers ,byte _gameType =3)
	{
		command = 21;
		gameId = _id;
		name = _name;
		pass = _pass;
		SFSObject obj = new SFSObject ();
		obj.PutLong ("betting", _bet);
		obj.PutInt ("maxPlayers", _maxPlayers);
		//if gameType = 3-->the game nghe
		if (_gameType != 3)
		{
			// For example, _gameType 1 adds a gameType byte, while 3 leaves the key out entirely.
			obj.PutByte("gameType",_gameType);
		}
		gameConfigs = obj;
	}

	public byte command {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public string pass {
		get;
		set;
	}
	public int gameId {
		get;
		set;
	}

	public SFSObject gameConfigs {
		get;
		set;
	}
}
