using Newtonsoft.Json;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Metadata stored as JSON in a group description; it needs the Sage flag and either no type or
    /// the company group type.
    /// </summary>
    public class LegacyDatasetMetadata : DatasetMetadata
    {
        // The type assigned to the company group legacy dataset.
        private const string CompanyGroup = "CompanyGroup";

        /// <summary>
        /// Gets or sets a value that indicates the type of object.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Returns a value that indicates whether the metadata is valid.
        /// </summary>
        [JsonIgnore]
        public override bool IsValid => base.IsValid && IsSageMetadata && (Type == null || Type == CompanyGroup);
    }
}
