/// <summary>
/// Board action 0 with a single card byte, unlike DiscardAction's card array.
/// </summary>
public class DiscardPhomAction : ActionBase {
    //Danh phom
    public DiscardPhomAction(byte _card)
    {
        command = ECommand.BOARD;
        action = 0;
        card = _card;
    }

    public byte card
    {
        get;
        set;
    }
}
