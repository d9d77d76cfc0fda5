// Stand-in for the MiniJSON-style JSON class the game uses, on Newtonsoft.Json: objects decode to
// Hashtable, arrays to ArrayList, whole numbers to long, other numbers to double; invalid JSON gives null.
using System.Collections;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSON
{
    public static object JsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        try
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            JToken token = JToken.ReadFrom(reader);
            return reader.Read() ? null : ToValue(token);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>Hashtable/IDictionary as objects, IList as arrays, primitives as themselves.</summary>
    public static string JsonEncode(object json)
    {
        return JsonConvert.SerializeObject(json);
    }

    static object ToValue(JToken t)
    {
        switch (t.Type)
        {
            case JTokenType.Object:
                var h = new Hashtable();
                foreach (var p in (JObject)t) h[p.Key] = ToValue(p.Value);
                return h;
            case JTokenType.Array: return new ArrayList(t.Select(ToValue).ToList());
            case JTokenType.Integer: return ((JValue)t).Value is long l ? l : (object)(double)t;
            case JTokenType.Float: return (double)t;
            case JTokenType.Null: return null;
            default: return ((JValue)t).Value;
        }
    }
}
