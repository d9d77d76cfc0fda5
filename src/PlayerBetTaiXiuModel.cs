/// <summary>
/// A player's accepted Tai Xiu bet (action 1): money on pot 0 Tai or 1 Xiu in currency. A refused
/// bet has success false and msg. The balance message (action 8) has the same keys, money being
/// the new balance in that currency.
/// </summary>
public class PlayerBetTaiXiuModel
{
    public bool success { get; set; }
    public string msg { get; set; }
    public string userName { get; set; }
    public long money { get; set; }
    public byte pot { get; set; }
    public string currency { get; set; }
}
