// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: a data
// array whose elements keep their CLR types, as in SFSObject.
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        readonly List<object> data = new List<object>();

        /// <summary>The stored element as added (SFSObject, SFSArray, primitives, ...).</summary>
        public object GetElementAt(int index) { return data[index]; }
        internal void Add(object val) { data.Add(val); }
        public int Size() { return data.Count; }

        public void AddSFSObject(ISFSObject val) { Add(val); }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)data[index]; }

        public override string ToString() { return Core.Wire.ToToken(this).ToString(Newtonsoft.Json.Formatting.None); }
    }
}
