// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: a data
// object. Each value is kept as the CLR value that was put (int, byte[]-wrapping ByteArray, long[],
// SFSObject, ...), so its type survives; Sfs2X.Core.Wire writes the type next to the value.
// A typed Get of a missing key gives the type's default; of another type, an InvalidCastException.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        /// <summary>The stored value as put (SFSObject, SFSArray, ByteArray, arrays, primitives), or null.</summary>
        public object GetValue(string key) { object v; data.TryGetValue(key, out v); return v; }
        internal void Set(string key, object val) { data[key] = val; }
        T Get<T>(string key) { object v = GetValue(key); return v == null ? default(T) : (T)v; }

        public string[] GetKeys() { return data.Keys.ToArray(); }
        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public bool IsNull(string key) { return GetValue(key) == null; }
        public int Size() { return data.Count; }

        public void PutBool(string key, bool val) { Set(key, val); }
        public void PutByte(string key, byte val) { Set(key, val); }
        public void PutShort(string key, short val) { Set(key, val); }
        public void PutInt(string key, int val) { Set(key, val); }
        public void PutLong(string key, long val) { Set(key, val); }
        public void PutFloat(string key, float val) { Set(key, val); }
        public void PutDouble(string key, double val) { Set(key, val); }
        public void PutUtfString(string key, string val) { Set(key, val); }
        public void PutBoolArray(string key, bool[] val) { Set(key, val); }
        public void PutByteArray(string key, ByteArray val) { Set(key, val); }
        public void PutShortArray(string key, short[] val) { Set(key, val); }
        public void PutIntArray(string key, int[] val) { Set(key, val); }
        public void PutLongArray(string key, long[] val) { Set(key, val); }
        public void PutFloatArray(string key, float[] val) { Set(key, val); }
        public void PutDoubleArray(string key, double[] val) { Set(key, val); }
        public void PutUtfStringArray(string key, string[] val) { Set(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { Set(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { Set(key, val); }

        public bool GetBool(string key) { return Get<bool>(key); }
        public byte GetByte(string key) { return Get<byte>(key); }
        public short GetShort(string key) { return Get<short>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public bool[] GetBoolArray(string key) { return Get<bool[]>(key); }
        public ByteArray GetByteArray(string key) { return Get<ByteArray>(key); }
        public short[] GetShortArray(string key) { return Get<short[]>(key); }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public long[] GetLongArray(string key) { return Get<long[]>(key); }
        public float[] GetFloatArray(string key) { return Get<float[]>(key); }
        public double[] GetDoubleArray(string key) { return Get<double[]>(key); }
        public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

        public override string ToString() { return Core.Wire.ToJson(this); }
    }
}
