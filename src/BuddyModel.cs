/// <summary>
/// A friend or a friend request as the buddy lists give it.
/// </summary>
public class BuddyModel
{
    public string username { get; set; }
    public string level { get; set; }
    public string exp { get; set; }
    public string avatar { get; set; }
}
