/// <summary>
/// Board action 2 request carrying a card byte array under the key "cards".
/// </summary>
public class ActionBocBai : ActionBase
{
	public ActionBocBai ()
	{
		command = ECommand.BOARD;
		action = 2;
	}

	public byte[] cards {
		get;
		set;
	}
}
