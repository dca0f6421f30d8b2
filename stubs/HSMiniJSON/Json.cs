// Stand-in for HSMiniJSON.Json (Helpshift's MiniJSON): parsing handed on to Newtonsoft.Json, answered as MiniJSON does (tables, lists, long, double, string, bool, null).
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HSMiniJSON
{
    public static class Json
    {
        /// <summary>Null for null, empty or malformed text, as MiniJSON answers.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            JToken token;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException)
            {
                return null;
            }
            return ToPlain(token);
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        table[property.Name] = ToPlain(property.Value);
                    }
                    return table;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    object integer = ((JValue)token).Value;
                    // An integer beyond the range of long comes back here as a double; MiniJSON
                    // reads digits without a dot through long.TryParse, which yields 0 on
                    // overflow.
                    return integer is BigInteger ? (object)(double)(BigInteger)integer : System.Convert.ToInt64(integer);
                case JTokenType.Float:
                    return System.Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Boolean:
                    return (bool)((JValue)token).Value;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    object value = ((JValue)token).Value;
                    return value == null ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
