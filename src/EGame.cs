/// <summary>
/// Mini games; the name is the realtime extension command of the game.
/// </summary>
public enum EGame
{
    TaiXiu,
    MiniPoker,
    Wheel
}
