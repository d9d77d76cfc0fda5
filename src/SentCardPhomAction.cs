/// <summary>
/// Command 20, action 4 request carrying one card byte plus a card array.
/// </summary>
public class SentCardPhomAction : ActionBase {

	public SentCardPhomAction(byte Card,byte[]Cards){
		command =20;
		action = 4;
		card = Card;
		cards = Cards;

	}
	public byte card {
		get;
		set;
	}
	public byte[] cards {
		get;
		set;
	}
}
