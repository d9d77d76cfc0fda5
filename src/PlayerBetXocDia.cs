/*
 * Board action 1 bet that sends the current user's name, a long amount and a pot byte as
 * same-named keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X;
public class PlayerBetXocDia :ActionBase {

    public PlayerBetXocDia(long _money ,byte _pot)
    {
        command = ECommand.BOARD;
        action = 1;
        // The name is read once, when the request is built.
        userName=Singleton<GameManager>.Instance.userInfo.username;
        money = _money;
        this.pot = _pot;
    }

    public string userName
    {
        get;
        set;
    }
    public long money
    {
        get;
        set;
    }
    public byte pot
    {
        get;
        set;
    }
}
