/*
 * JSON shape of a transaction schema: one SchemaMetadata per field, bound by the names in the
 * JsonProperty attributes, plus three flags saying which kinds of code are supported.
 */
using Newtonsoft.Json;

namespace BraviNor.Model.Resource.Metadata
{
    public class TransactionSchemaMetadata
    {
        /// <summary>
        /// None of these field entries has a default, so each stays null when its key is absent
        /// from the JSON, and readers must allow for that before reading limits.
        /// </summary>
        [JsonProperty("accountId")]
        public SchemaMetadata AccountId { get; set; }

        [JsonProperty("costId")]
        public SchemaMetadata CostId { get; set; }

        [JsonProperty("currency")]
        public SchemaMetadata Currency { get; set; }

        [JsonProperty("date")]
        public SchemaMetadata Date { get; set; }

        [JsonProperty("description")]
        public SchemaMetadata Description { get; set; }

        [JsonProperty("divisionId")]
        public SchemaMetadata DivisionId { get; set; }

        [JsonProperty("dueDate")]
        public SchemaMetadata DueDate { get; set; }

        [JsonProperty("linkId")]
        public SchemaMetadata LinkId { get; set; }

        [JsonProperty("linkType")]
        public SchemaMetadata LinkType { get; set; }

        [JsonProperty("projectId")]
        public SchemaMetadata ProjectId { get; set; }

        [JsonProperty("reference")]
        public SchemaMetadata Reference { get; set; }

        [JsonProperty("status")]
        public SchemaMetadata Status { get; set; }

        [JsonProperty("type")]
        public SchemaMetadata Type { get; set; }

        /// <summary>
        /// These flags fall back to false when absent from the JSON.
        /// </summary>
        [JsonProperty("isCustomerCodeSupported")]
        public bool IsCustomerCodeSupported { get; set; }

        [JsonProperty("isSupplierCodeSupported")]
        public bool IsSupplierCodeSupported { get; set; }

        [JsonProperty("isBankCodeSupported")]
        public bool IsBankCodeSupported { get; set; }
    }
}
