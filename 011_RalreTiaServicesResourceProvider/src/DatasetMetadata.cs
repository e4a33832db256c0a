using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Metadata shape common to both storage forms; a dataset identifier is the only requirement
    /// for validity.
    /// </summary>
    public class DatasetMetadata
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is Sage metadata.
        /// </summary>
        [JsonProperty("isSageMetadata")]
        public bool IsSageMetadata { get; set; }

        /// <summary>
        /// Gets or sets the dataset identifier.
        /// </summary>
        [JsonProperty("datasetIdentifier")]
        public string DatasetIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the application data.
        /// </summary>
        [JsonProperty("applicationData"), JsonConverter(typeof(EmbeddedApplicationDataConverter))]
        public SageApplicationData ApplicationData { get; set; }

        /// <summary>
        /// Gets or sets any unmapped properties in the metadata.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JToken> AdditionalData { get; set; }

        /// <summary>
        /// Returns a value that indicates whether the metadata is valid.
        /// </summary>
        [JsonIgnore]
        public virtual bool IsValid => !string.IsNullOrWhiteSpace(DatasetIdentifier);
    }
}
