/// <summary>
/// Board action 3 with no payload beyond the inherited command and action.
/// </summary>
public class PickCardPhomAction : ActionBase{
	public PickCardPhomAction(){
		command = ECommand.BOARD;
		action = 3;
	}
}
