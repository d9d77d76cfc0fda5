/// <summary>
/// A Tai Xiu bet: money on pot 0 Tai or 1 Xiu, in currency "IP" or "XU". Sent to the Tai Xiu room.
/// </summary>
public class PlayerBetTaiXiu : ActionBase
{
    public PlayerBetTaiXiu(long _money, byte _pot, string _currency)
    {
        command = ECommand.BOARD;
        action = MiniGameTaiXiuManager.ACTION_BET;
        money = _money;
        pot = _pot;
        currency = _currency;
    }

    public long money { get; set; }
    public byte pot { get; set; }
    public string currency { get; set; }
}
