/*
 * A Newtonsoft converter that applies only when reading plain int targets, so JSON floats, numeric
 * strings and nulls can fill int fields; nullable ints do not match CanConvert.
 */
using Newtonsoft.Json;
using System;

public class StoryJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return (objectType == typeof(int));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.Value == null)
        {
            // A JSON null becomes 0.
            return 0;
        }
        // Doubles round to the nearest integer with ties to even, so 2.5 gives 2 and 3.5 gives 4.
        return Convert.ToInt32(reader.Value);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
