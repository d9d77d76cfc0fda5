// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: a data
// array whose elements keep their CLR types, as in SFSObject.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        readonly List<object> data = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        /// <summary>The stored element as added (SFSObject, SFSArray, primitives, ...).</summary>
        public object GetElementAt(int index) { return data[index]; }
        internal void Add(object val) { data.Add(val); }
        public int Size() { return data.Count; }

        public void AddBool(bool val) { Add(val); }
        public void AddByte(byte val) { Add(val); }
        public void AddShort(short val) { Add(val); }
        public void AddInt(int val) { Add(val); }
        public void AddLong(long val) { Add(val); }
        public void AddFloat(float val) { Add(val); }
        public void AddDouble(double val) { Add(val); }
        public void AddUtfString(string val) { Add(val); }
        public void AddSFSObject(ISFSObject val) { Add(val); }
        public void AddSFSArray(ISFSArray val) { Add(val); }

        public bool GetBool(int index) { return (bool)data[index]; }
        public byte GetByte(int index) { return (byte)data[index]; }
        public short GetShort(int index) { return (short)data[index]; }
        public int GetInt(int index) { return (int)data[index]; }
        public long GetLong(int index) { return (long)data[index]; }
        public float GetFloat(int index) { return (float)data[index]; }
        public double GetDouble(int index) { return (double)data[index]; }
        public string GetUtfString(int index) { return (string)data[index]; }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)data[index]; }
        public ISFSArray GetSFSArray(int index) { return (ISFSArray)data[index]; }

        public override string ToString() { return Core.Wire.ToToken(this).ToString(Newtonsoft.Json.Formatting.None); }
    }
}
