using Sfs2X.Util;

/// <summary>
/// End of a Tai Xiu round (action 4): potWin[0] is the winning side (0 Tai, 1 Xiu), player the
/// receiver's net result in each currency he bet in (null when he bet in neither).
/// </summary>
public class FinishTaiXiuModel
{
    public ByteArray potWin { get; set; }
    public PlayerResult player { get; set; }

    public class PlayerResult
    {
        public Exchange IP { get; set; }
        public Exchange XU { get; set; }
    }

    public class Exchange
    {
        public string userName { get; set; }
        public long moneyExchange { get; set; }
    }
}
