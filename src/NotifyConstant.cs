namespace Commons
{
    /// <summary>
    /// EVENT, HELP and RUNNING_MESSAGE are mediator ids; the others are notification ids.
    /// </summary>
    public enum NotifyConstant : uint
    {
        EVENT = 40,
        HELP = 41,
        RUNNING_MESSAGE = 42,
        REQUEST_EVENT = 300,
        RESPONSE_EVENT = 301,
        REQUEST_EVENT_DETAIL = 302,
        RESPONSE_EVENT_DETAIL = 303,
        REQUEST_HELP = 304,
        RESPONSE_HELP = 305,
        RESPONSE_RUNNING_MESSAGE = 306
    }
}
