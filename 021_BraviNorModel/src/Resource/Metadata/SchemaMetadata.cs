/*
 * Constraints on one transaction field as read from JSON: whether it is required, its maximum
 * length, a pattern and a list of allowed values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource.Metadata
{
    public class SchemaMetadata
    {
        [JsonProperty("isRequired")]
        public bool IsRequired { get; set; }

        [JsonProperty("maxLength")]
        public int MaxLength { get; set; }

        [JsonProperty("pattern")]
        public string Pattern { get; set; }

        [JsonProperty("possibleValues")]
        public IEnumerable<string> PossibleValues { get; set; }
    }
}
