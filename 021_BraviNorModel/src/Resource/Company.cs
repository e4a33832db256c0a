/*
 * Company resource with a name and base currency, plus two computed checks, not serialized, that
 * report whether Name and the inherited Id contain non-whitespace text.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class Company : ResourceBase
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("baseCurrency")]
        public string BaseCurrency { get; set; }

        [JsonIgnore]
        public bool HasValidName
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }
        [JsonIgnore]
        public bool HasValidIdentifier
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Id);
            }
        }
    }
}
