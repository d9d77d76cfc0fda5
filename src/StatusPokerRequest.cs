public class StatusPokerRequest : ActionBase
{

    /// <summary>
    /// Request status (support poker , phỏm , mậu binh)
    /// </summary>
    /// <param name="_action"></param>
    /// <param name="_money"></param>
    public StatusPokerRequest(byte _action, long _money)
    {
        command = ECommand.BOARD;
        action = _action;
        money = _money;
    }

    /// <summary>
    /// Request status (support poker , phỏm , mậu binh)
    /// </summary>
    /// <param name="_action"></param>
    public StatusPokerRequest(byte _action)
    {
        // money is a value type, so this overload still sends "money" as 0.
        command = ECommand.BOARD;
        action = _action;
    }

    public long money { get; set; }
}
