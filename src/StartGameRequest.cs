/// <summary>
/// Sends only command, which stays 0 unless it is set after construction.
/// </summary>
public class StartGameRequest : RequestBase
{

	public StartGameRequest ()
	{
	}

	public byte command {
		get;
		set;
	}

}
