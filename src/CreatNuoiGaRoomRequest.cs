/*
 * Builds a create-room request, command 21, for a game id with an empty name, an empty password
 * and an empty gameConfigs object. RequestBase sends all four of these properties as same-named
 * keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X;
/// <summary>
/// The class model is request for create room
/// </summary>
public class CreatNuoiGaRoomRequest : RequestBase
{
    public CreatNuoiGaRoomRequest(int _id)
    {
        command = 21;
        gameId = _id;
        name = string.Empty;
        pass = string.Empty;
        gameConfigs = new SFSObject();
    }

    public byte command
    {
        get;
        set;
    }

    public string name
    {
        get;
        set;
    }
    public string pass
    {
        get;
        set;
    }
    public int gameId
    {
        get;
        set;
    }

    public SFSObject gameConfigs
    {
        get;
        set;
    }
}
