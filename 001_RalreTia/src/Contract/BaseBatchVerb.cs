/*
 * Verb payload that adds its operation under the JSON key "_verb".
 */
namespace RalreTia.Contract
{
    using Newtonsoft.Json;

    public abstract class BaseBatchVerb : BaseVerb
    {
        [JsonProperty("_verb")]
        public VerbOperation Verb { get; set; }
    }
}
