/// <summary>
/// Adds the command and action bytes, which RequestBase's reflection sends as keys "command" and
/// "action".
/// </summary>
public class ActionBase : RequestBase
{
    public byte command { get; set; }
    public byte action { get; set; }
}
