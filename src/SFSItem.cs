/// <summary>
/// Keys of the realtime events' parameters.
/// </summary>
public class SFSItem
{
    public const string USER = "user";
    public const string SUCCESS = "success";
    public const string ROOM = "room";
    public const string CMD = "cmd";
    public const string SENDER = "sender";
    public const string MESSAGE = "message";
}
