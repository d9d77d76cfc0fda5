/// <summary>
/// A lobby reply. command says which: 10 lobby data (bets, player counts, rooms), 12 users in the
/// lobby (users), 21/11/31/37 room requests (success, msg when refused).
/// </summary>
public class LobbyModel
{
    public byte command { get; set; }
    public bool success { get; set; }
    public string msg { get; set; }
    public int gameId { get; set; }
    public long[] bets { get; set; }
    /// <summary>Allowed player counts, the last one the largest.</summary>
    public int[] maxPlayers { get; set; }
    public LobbyRoomModel[] rooms { get; set; }
    public PlayerModel[] users { get; set; }
}
