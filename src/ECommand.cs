/// <summary>
/// Realtime request commands.
/// </summary>
public class ECommand
{
    public const byte BOARD = 20;
}
