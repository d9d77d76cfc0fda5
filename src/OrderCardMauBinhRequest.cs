public class OrderCardMauBinhRequest : ActionBase
{
    /// <summary>
    /// Description order card
    /// </summary>
    /// <param name="_cards"></param>
    /// <param name="_isFinish"></param>
    public OrderCardMauBinhRequest(byte[] _cards, bool _isFinish)
    {
        command = ECommand.BOARD;
        // Action 4 is shared with MasterCancelRequest and SentCardPhomAction. Here the payload is
        // the "cards" array plus the "isFinish" flag.
        action = 4;
        cards = _cards;
        isFinish = _isFinish;
    }
   /// <summary>
   /// Gets or sets the Cards.
   /// </summary>
   /// <value>The Card.</value>
    public byte[] cards { get; set; }

    /// <summary>
    /// Gets or sets the IsFinish
    /// If check is finish is true -> do request for server turn off loading wating
    /// </summary>
    /// <value>The Card.</value>
    public bool isFinish
    {
        get;
        set;
    }

}
