/// <summary>
/// A game of the hall (hall data: id of its lobby room, gameId, name, logo URL) or a mini game
/// (mini-game list: gameId, name, isDaemonRoom). GiftView reuses it for gift items (name, logo).
/// </summary>
public class HallRoomModel
{
    public int id { get; set; }
    public int gameId { get; set; }
    public string name { get; set; }
    public string logo { get; set; }
    public bool isDaemonRoom { get; set; }
}
