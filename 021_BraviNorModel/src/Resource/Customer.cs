/*
 * Customer resource whose Currency is read through the nested Financial record, giving null if
 * Financial or its currency is unset; Financial and Status start as empty instances rather than
 * null.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class Customer : CodedResourceBase, ICurrencyMappedResource
    {
        [JsonIgnore]
        public string Currency => Financial?.Currency;

        [JsonProperty("financial")]
        public Financial Financial { get; set; } = new Financial();

        [JsonProperty("status")]
        public CustomerStatus Status { get; set; } = new CustomerStatus();

        public class CustomerStatus
        {
            [JsonProperty("active")]
            public bool? Active { get; set; }
        }
    }
}
