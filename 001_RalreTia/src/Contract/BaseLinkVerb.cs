/*
 * Verb payload tied to a linked record, sending the link's id and whether it is a customer or
 * supplier.
 */
namespace RalreTia.Contract
{
    using Newtonsoft.Json;

    public abstract class BaseLinkVerb : BaseVerb
    {
        [JsonProperty("linkId")]
        public string LinkId { get; set; }

        [JsonProperty("linkType")]
        public Link_Type LinkType { get; set; }

    }
}
