/*
 * Linked verb payload that also names its operation under "_verb".
 */
namespace RalreTia.Contract
{
    using Newtonsoft.Json;

    public abstract class BaseLinkedBatchVerb : BaseLinkVerb
    {
        [JsonProperty("_verb")]
        public VerbOperation Verb { get; set; }
    }
}
