/// <summary>
/// Command 20, action 1 bet carrying a betting type byte and a long money amount.
/// </summary>
public class SendBettingBaCay : ActionBase{
    public SendBettingBaCay(byte _betingtype, long _money)
    {
        command =20;
        action = 1;
        bettingType = _betingtype;
        money = _money;
    }

    public long money { get; set; }

    public byte bettingType { get; set; }




}
