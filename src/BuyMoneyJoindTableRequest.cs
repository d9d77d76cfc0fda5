/// <summary>
/// Board action 9 request whose long money goes out under the key "money".
/// </summary>
public class BuyMoneyJoindTableRequest :  ActionBase{

	public BuyMoneyJoindTableRequest(long _money)
	{
        command = ECommand.BOARD;
		action = 9;
		money = _money;
	}
	public long money
	{
		get;
		set;
	}
}
