/// <summary>
/// A game server of the server list. server is where NetworkEngine connects when it is chosen.
/// </summary>
public class ServerGameModel
{
    public string serverName { get; set; }
    public bool isCurrent { get; set; }
    public ApiServerModel server { get; set; }
}
