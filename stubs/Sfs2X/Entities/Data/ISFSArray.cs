// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the data
// array interface.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        object GetElementAt(int index);
        int Size();
        void AddBool(bool val); bool GetBool(int index);
        void AddByte(byte val); byte GetByte(int index);
        void AddShort(short val); short GetShort(int index);
        void AddInt(int val); int GetInt(int index);
        void AddLong(long val); long GetLong(int index);
        void AddFloat(float val); float GetFloat(int index);
        void AddDouble(double val); double GetDouble(int index);
        void AddUtfString(string val); string GetUtfString(int index);
        void AddSFSObject(ISFSObject val); ISFSObject GetSFSObject(int index);
        void AddSFSArray(ISFSArray val); ISFSArray GetSFSArray(int index);
    }
}
