/*
 * Root of the verb payloads, fixing the JSON keys "id" and "extensionProperties".
 */
namespace RalreTia.Contract
{
    using Newtonsoft.Json;

    public abstract class BaseVerb
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Typed as object so any JSON shape can pass through.
        /// </summary>
        [JsonProperty("extensionProperties")]
        public object ExtensionProperties { get; set; }
    }
}
