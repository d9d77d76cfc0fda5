/// <summary>
/// A player as the server lists him (users in the lobby: userName, money, avatar) or as a seat
/// shows him (a room's user: userName only). The invite and create-room notification ids live here.
/// </summary>
public class PlayerModel : IPlayer
{
    public const uint SEND_CREATE_ROOM = 403;
    public const uint SHOW_INVITE = 404;
    public const uint GET_INVITE_TABLE = 405;

    public string userName { get; set; }
    public long money { get; set; }
    public string avatar { get; set; }

    /// <summary>
    /// The seat's view of the player. UserInfo.avatar is left alone: setting it downloads the
    /// picture into the local user's avatar cache.
    /// </summary>
    public UserInfo playerInfo
    {
        get { return new UserInfo() { username = userName, money = money }; }
    }
}
