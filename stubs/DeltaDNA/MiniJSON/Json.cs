// Stand-in for DeltaDNA.MiniJSON.Json (DeltaDNA SDK): serializing handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace DeltaDNA.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
