/// <summary>
/// A player in a room, as a seat shows him.
/// </summary>
public interface IPlayer
{
    UserInfo playerInfo { get; }
}
