/// <summary>
/// A hall reply: command 1 carries rooms, features and contact; command 18 carries games.
/// </summary>
public class HallModel
{
    public HallRoomModel[] rooms { get; set; }
    public HallRoomModel[] games { get; set; }
    public string features { get; set; }
    public ContactModel contact { get; set; }
}
