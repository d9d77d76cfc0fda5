// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the
// data object interface (what is read through it).

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        object GetValue(string key);
        bool GetBool(string key);
    }
}
