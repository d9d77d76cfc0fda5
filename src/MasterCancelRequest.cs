using Sfs2X.Entities.Data;
using Sfs2X;
public class MasterCancelRequest : ActionBase
{
    
    public MasterCancelRequest(byte _pot)
    {
        command = ECommand.BOARD;
        action= 4;
        // Only the pot is sent, under key "pot". This constructor fixes action 4, while the other
        // one accepts any action.
        this.pot = _pot;
    }
    /// <summary>
    /// Properties sent to server.
    /// specific for xoc dia where player send cancel pot bedding window
    /// </summary>
    /// <param name="_pot">Pot betting</param>
    /// <param name="_action">default is CANCEL_PORT_REQUEST</param>
    public MasterCancelRequest(byte _pot, byte _action)
    {
        command = ECommand.BOARD;
        action = _action;
        this.pot = _pot;
    }

    public byte pot
    {
        get;
        set;
    }
    
}
