/*
 * Project resource: a coded resource with a free-text status string.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class Project : CodedResourceBase
    {
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
