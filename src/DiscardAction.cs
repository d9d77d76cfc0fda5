public class DiscardAction : ActionBase {
	//Danh bai xeng, chan
	public DiscardAction (byte[] _cards)
	{
		command = ECommand.BOARD;
		// This uses action 0 like DiscardPhomAction, but sends a "cards" array instead of one
		// "card".
		action = 0;
		cards = _cards;
	}

	public byte[] cards {
		get;
		set;
	}
}
