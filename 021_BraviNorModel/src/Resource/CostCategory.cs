/*
 * Cost category resource: a coded resource with a free-text type string.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class CostCategory : CodedResourceBase
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
