// Replacement for the realtime (SmartFoxServer 2X) client API: the wire format shared by this client
// and the stand-in server (stubs/GameServer). One JSON object per line over TCP, UTF-8; "t" names the
// message. An SFSObject is {"key":{"t":TYPE,"v":VALUE},...} and an SFSArray [{"t":TYPE,"v":VALUE},...],
// TYPE one of the keys of Types below (a ByteArray's VALUE is base64; "null" has no VALUE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Core
{
    public static class Wire
    {
        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "byte", typeof(byte) }, { "short", typeof(short) }, { "int", typeof(int) },
            { "long", typeof(long) }, { "float", typeof(float) }, { "double", typeof(double) }, { "utf", typeof(string) },
            { "bool[]", typeof(bool[]) }, { "bytes", typeof(ByteArray) }, { "short[]", typeof(short[]) },
            { "int[]", typeof(int[]) }, { "long[]", typeof(long[]) }, { "float[]", typeof(float[]) },
            { "double[]", typeof(double[]) }, { "utf[]", typeof(string[]) },
            { "obj", typeof(SFSObject) }, { "arr", typeof(SFSArray) },
        };
        static readonly Dictionary<Type, string> Tags = Types.ToDictionary(p => p.Value, p => p.Key);

        /// <summary>A message as one line of text (without the line end).</summary>
        public static string Line(JObject msg) { return msg.ToString(Formatting.None); }

        /// <summary>Reads a line (dates are left as strings).</summary>
        public static JObject Parse(string line)
        {
            var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }

        public static string ToJson(SFSObject obj) { return Line(ToToken(obj)); }
        public static SFSObject FromJson(string json) { return FromToken(Parse(json)); }

        public static JObject ToToken(SFSObject obj)
        {
            var j = new JObject();
            foreach (string key in obj.GetKeys()) j[key] = Encode(obj.GetValue(key));
            return j;
        }

        public static JArray ToToken(SFSArray arr)
        {
            var j = new JArray();
            for (int i = 0; i < arr.Size(); i++) j.Add(Encode(arr.GetElementAt(i)));
            return j;
        }

        /// <summary>A missing or null token gives an empty object.</summary>
        public static SFSObject FromToken(JToken token)
        {
            var obj = new SFSObject();
            if (token is JObject j) foreach (var p in j) obj.Set(p.Key, Decode(p.Value));
            return obj;
        }

        public static SFSArray ArrayFromToken(JToken token)
        {
            var arr = new SFSArray();
            foreach (JToken t in (JArray)token) arr.Add(Decode(t));
            return arr;
        }

        static JToken Encode(object val)
        {
            if (val == null) return new JObject { { "t", "null" } };
            JToken v = val is SFSObject o ? ToToken(o) : val is SFSArray a ? ToToken(a)
                : val is ByteArray b ? new JValue(Convert.ToBase64String(b.Bytes)) : JToken.FromObject(val);
            return new JObject { { "t", Tags[val.GetType()] }, { "v", v } };
        }

        static object Decode(JToken t)
        {
            string tag = (string)t["t"];
            JToken v = t["v"];
            switch (tag)
            {
                case "null": return null;
                case "obj": return FromToken(v);
                case "arr": return ArrayFromToken(v);
                case "bytes": return new ByteArray(Convert.FromBase64String((string)v));
                default: return v.ToObject(Types[tag]);
            }
        }
    }
}
