// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the
// data object interface (typed Put/Get for the types RequestBase writes).
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        object GetValue(string key);
        string[] GetKeys();
        bool ContainsKey(string key);
        bool IsNull(string key);
        int Size();
        void PutBool(string key, bool val); bool GetBool(string key);
        void PutByte(string key, byte val); byte GetByte(string key);
        void PutShort(string key, short val); short GetShort(string key);
        void PutInt(string key, int val); int GetInt(string key);
        void PutLong(string key, long val); long GetLong(string key);
        void PutFloat(string key, float val); float GetFloat(string key);
        void PutDouble(string key, double val); double GetDouble(string key);
        void PutUtfString(string key, string val); string GetUtfString(string key);
        void PutBoolArray(string key, bool[] val); bool[] GetBoolArray(string key);
        void PutByteArray(string key, ByteArray val); ByteArray GetByteArray(string key);
        void PutShortArray(string key, short[] val); short[] GetShortArray(string key);
        void PutIntArray(string key, int[] val); int[] GetIntArray(string key);
        void PutLongArray(string key, long[] val); long[] GetLongArray(string key);
        void PutFloatArray(string key, float[] val); float[] GetFloatArray(string key);
        void PutDoubleArray(string key, double[] val); double[] GetDoubleArray(string key);
        void PutUtfStringArray(string key, string[] val); string[] GetUtfStringArray(string key);
        void PutSFSObject(string key, ISFSObject val); ISFSObject GetSFSObject(string key);
        void PutSFSArray(string key, ISFSArray val); ISFSArray GetSFSArray(string key);
    }
}
