/// <summary>
/// The card game being played (GameManager.GAME); values are the games' ids.
/// </summary>
public enum TYPEGAME : byte
{
    NONE = 0,
    Maubinh_Col = 3
}
