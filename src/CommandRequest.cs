using Sfs2X.Entities.Data;
using Sfs2X;

/// <summary>
/// Generic request with a command byte, a gameId and an optional param list of alternating keys and
/// values.
/// </summary>
public class CommandRequest : RequestBase {

	/// <summary>
	/// gameId stays 0 here but is still sent, because ints are never skipped.
	/// </summary>
	public CommandRequest (byte cmd, params object[] paramObject)
	{
		command = cmd;
        param = paramObject;
	}

	public CommandRequest(byte cmd, int _gameId)
	{
		command = cmd;
		gameId = _gameId;
	}
 
	public byte command {
		get;
		set;
	}

	public int gameId {
		get;
		set;
	}

	public override object[] param {
		get {
			return base.param;
		}
		set {
			base.param = value;
		}
	}
}
