using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Application data decoded from the embedded string; keys that are not mapped stay in
    /// AdditionalData.
    /// </summary>
    public class SageApplicationData
    {
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [JsonProperty("Version", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(VersionConverter))]
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether roles are applied to the dataset.
        /// </summary>
        [JsonProperty("AreRolesApplied")]
        public bool AreRolesApplied { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether roles are enabled for the dataset.
        /// </summary>
        [JsonProperty("IsRolesEnabled")]
        public bool IsRolesEnabled { get; set; }

        /// <summary>
        /// Gets or sets any unmapped properties.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> AdditionalData { get; set; }
    }
}
