// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the data
// array interface.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        object GetElementAt(int index);
        int Size();
    }
}
