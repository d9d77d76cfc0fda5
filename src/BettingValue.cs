/// <summary>
/// Tai Xiu chip values per currency (action 5).
/// </summary>
public class BettingValue
{
    public long[] IP { get; set; }
    public long[] XU { get; set; }
}
