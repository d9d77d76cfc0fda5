/// <summary>
/// One room of the lobby list, as the lobby data reply (command 10) carries it.
/// </summary>
public class LobbyRoomModel
{
    public int id { get; set; }
    public string name { get; set; }
    public int gameId { get; set; }
    public long bet { get; set; }
    public int players { get; set; }
    public int maxPlayers { get; set; }
}
