using Sfs2X.Entities.Data;

/// <summary>
/// A request to the realtime server: its parameters as an SFSObject.
/// </summary>
public interface IClientRequest
{
    SFSObject getSFSObject();
}
