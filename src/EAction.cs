/// <summary>
/// Actions of a BOARD command.
/// </summary>
public class EAction
{
    public const byte PING = 0;
}
