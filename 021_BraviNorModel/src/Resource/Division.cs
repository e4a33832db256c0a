/*
 * Division resource: a coded resource that can name its parent division.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class Division : CodedResourceBase
    {
        [JsonProperty("parentDivisionId")]
        public string ParentDivisionId { get; set; }
    }
}
