using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    /// <summary>
    /// Supplier resource with financial details and an active flag. Both nested objects start
    /// non-null.
    /// </summary>
    public class Supplier : CodedResourceBase, ICurrencyMappedResource
    {
        public class SupplierStatus
        {
            [JsonProperty("active")]                    
            public bool? Active { get; set; }
        }

        /// <summary>
        /// Left out of JSON because it only mirrors Financial.Currency. The null-conditional copes
        /// with Financial being set to null.
        /// </summary>
        [JsonIgnore]
        public string Currency => Financial?.Currency;

        [JsonProperty("financial")]
        public Financial Financial { get; set; } = new Financial();

        [JsonProperty("status")]
        public SupplierStatus Status { get; set; } = new SupplierStatus();
    }
}
