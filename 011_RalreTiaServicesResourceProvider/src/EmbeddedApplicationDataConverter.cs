/*
 * Stores an object as a JSON string nested inside the outer JSON. Writing serializes the value to
 * text and writes it as a string value. Reading parses that string back into the target type,
 * leaving dates as strings.
 */
using Newtonsoft.Json;
using System;

namespace RalreTia.Services.Resource.Provider.Graph
{
    public class EmbeddedApplicationDataConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(JsonConvert.SerializeObject(value));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                        JsonSerializer serializer)
        {
            // Any failure, including a null or malformed token value, yields null instead of an
            // exception.
            try
            {
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

                return JsonConvert.DeserializeObject(reader.Value.ToString(), objectType, settings);
            }
            catch (Exception)
            {
            }

            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
