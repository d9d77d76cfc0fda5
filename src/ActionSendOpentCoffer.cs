/// <summary>
/// Board action 2 request carrying one byte id under the key "id".
/// </summary>
public class ActionSendOpentCoffer : ActionBase
{

	public ActionSendOpentCoffer(byte _id)
	{
		command = ECommand.BOARD;
        action = 2;
		id = _id;
	}
	public byte id{
		get;
		set;
	}
    
}
