/// <summary>
/// Board action 8 request with no fields beyond command and action.
/// </summary>
public class UPhomAction : ActionBase{
	public UPhomAction(){
		command = ECommand.BOARD;
		action = 8;
	}


}
