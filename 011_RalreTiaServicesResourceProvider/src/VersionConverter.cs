/*
 * Writes a value as its ToString text, so a Version becomes a dotted string such as 1.2.3. CanRead
 * is false, so deserialization keeps the default handling and ReadJson is not called.
 */
using Newtonsoft.Json;
using System;

namespace RalreTia.Services.Resource.Provider.Graph
{
    public class VersionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) => true;
    }
}
