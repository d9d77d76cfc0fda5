using Sfs2X.Core;

/// <summary>
/// The wheel (Vong Quay) mini game: its table is not built; the replies that reach it are logged.
/// </summary>
public class VongQuayManager : GamePlayBase<VongQuayManager>
{
    public override void OnEventHandler(BaseEvent evt)
    {
        Utility.ShowDebugLog("VongQuay: " + evt.Params["cmd"] + " " + evt.Params["params"]);
    }
}
