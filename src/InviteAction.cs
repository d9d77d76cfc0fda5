using Sfs2X.Entities.Data;
using Sfs2X;
/// <summary>
/// Model request for invite plays into room
/// </summary>
public class InviteAction: ActionBase {

	public InviteAction(string[] _userNames){
		command = 13;
		// Game and room ids are captured at construction. GameManager.room must be set at that
		// point, or reading its Id throws.
		gameId = Singleton<GameManager>.Instance.hallScenceSelect.gameId;
		roomId = Singleton<GameManager>.Instance.room.Id;
		invitedUsers = _userNames;
	}
	/// <summary>
	/// Gets or sets the name of the user.
	/// </summary>
	/// <value>The name of the user.</value>
	public string[] invitedUsers{
		get;
		set;
	}
    /// <summary>
    /// Gets or sets the game identifier.
    /// </summary>
    /// <value>The game identifier.</value>
	public int gameId{
		get;
		set;
	}
    /// <summary>
    /// Gets or sets the room identifier.
    /// </summary>
    /// <value>The room identifier.</value>
	public int roomId{
		get;
		set;
	}
}
