// Stand-in helper for the DeltaDNA SDK: copies event parameters (products and nested tables) at record time and writes them as JSON.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DeltaDNA
{
    internal interface IEventParamSource
    {
        Dictionary<string, object> ToParams();
    }

    internal static class EventParams
    {
        private static readonly JsonSerializerSettings LogSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Error = (sender, args) => { args.ErrorContext.Handled = true; }
        };

        public static Dictionary<string, object> Copy(IEnumerable<KeyValuePair<string, object>> source)
        {
            Dictionary<string, object> copy = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in source)
            {
                copy[pair.Key] = CopyValue(pair.Value);
            }
            return copy;
        }

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value, LogSettings);
        }

        private static object CopyValue(object value)
        {
            IEventParamSource source = value as IEventParamSource;
            if (source != null)
            {
                return Copy(source.ToParams());
            }
            IEnumerable<KeyValuePair<string, object>> table = value as IEnumerable<KeyValuePair<string, object>>;
            if (table != null)
            {
                return Copy(table);
            }
            return value;
        }
    }
}
