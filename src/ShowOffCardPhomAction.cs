/// <summary>
/// Command 20, action 5 request sending the given cards under the key "cards".
/// </summary>
public class ShowOffCardPhomAction : ActionBase {
    //har co

	public ShowOffCardPhomAction(byte[] Cards)
    {
		command =20;
		action = 5;
		cards = Cards;
	}
	public byte[] cards {
		get;
		set;
	}
}
