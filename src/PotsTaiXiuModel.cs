/// <summary>
/// One Tai Xiu pot total (action 2): pot 0 Tai or 1 Xiu, in currency "IP" or "XU", money staked
/// there by size players.
/// </summary>
public class PotsTaiXiuModel
{
    public byte pot { get; set; }
    public string currency { get; set; }
    public long money { get; set; }
    public int size { get; set; }
}
