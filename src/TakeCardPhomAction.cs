/// <summary>
/// Board action 1 with no payload beyond the inherited command and action.
/// </summary>
public class TakeCardPhomAction : ActionBase {
	public TakeCardPhomAction() {
		command = ECommand.BOARD;
		action = 1;
	}

}
