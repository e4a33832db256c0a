namespace RalreTia.Helpers
{
    using Extensions;
    using Newtonsoft.Json.Linq;

    public static class JsonHelper
    {
        /// <summary>
        /// Parses a JSON object, returning false when the text is not one.
        /// </summary>
        public static bool TryParseJson(string json, out JObject parsed)
        {
            return json.TryToJObject(out parsed);
        }
    }
}
