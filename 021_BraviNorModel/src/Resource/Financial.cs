/*
 * Financial details nested inside a customer, carrying its currency code.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{

    public class Financial
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
