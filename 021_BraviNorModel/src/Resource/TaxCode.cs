/*
 * Tax code resource with an optional rate and an optional parent id pointing at another tax code.
 */
using System;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    public class TaxCode : CodedResourceBase
    {
        [JsonProperty("parentId")]        
        public string ParentId { get; set; }

        [JsonProperty("rate")]        
        public decimal? Rate { get; set; }

        public bool IsParentOf(TaxCode taxCode)
        {
            if (taxCode == null)
            {
                throw new ArgumentNullException(nameof(taxCode));
            }

            // Case-sensitive, culture-invariant match of the child's ParentId to this Id. For
            // example, "T1" against "T1" is true, while a blank ParentId is false.
            return !string.IsNullOrWhiteSpace(taxCode.ParentId) && taxCode.ParentId.Equals(Id, StringComparison.InvariantCulture);
        }
    }
}
