using Sfs2X.Util;

/// <summary>
/// Tai Xiu state (action 3): 1 roll, 2 betting, 4 paying; time is what is left of it in ms; dices
/// holds the three faces (0..5) in the roll state.
/// </summary>
public class GameStateModel
{
    public byte gameState { get; set; }
    public long time { get; set; }
    public ByteArray dices { get; set; }
}
