using Sfs2X.Core;

/// <summary>
/// The MiniPoker mini game: its table is not built; the replies that reach it are logged.
/// </summary>
public class MiniPokerManager : GamePlayBase<MiniPokerManager>
{
    public override void OnEventHandler(BaseEvent evt)
    {
        Utility.ShowDebugLog("MiniPoker: " + evt.Params["cmd"] + " " + evt.Params["params"]);
    }
}
