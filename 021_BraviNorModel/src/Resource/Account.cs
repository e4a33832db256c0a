/*
 * Account resource that adds a parent account id and a currency code to the inherited coded
 * resource fields.
 */
using Newtonsoft.Json;
using BraviNor.Model.Serialization.Converters;

namespace BraviNor.Model.Resource
{
    public class Account : CodedResourceBase, ICurrencyMappedResource
    {
        [JsonProperty("parentAccountId")]
        public string ParentAccountId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
