using Microsoft.Graph;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalreTia.Services.Resource.Provider.Graph
{
    internal static class GroupExtensions
    {
        /// <summary>
        /// Key of the directory schema extension that carries modern company metadata in the
        /// group's additional data.
        /// </summary>
        public const string GroupDatasetMetadata = "extlri6wn9h_overdriveCompany";

        /// <summary>
        /// Parses the associated dataset metadata for the group.
        /// </summary>
        /// <param name="group"></param>
        /// <returns>The <see cref="DatasetMetadata"/> if found, otherwise null.</returns>
        public static DatasetMetadata GetDatasetMetadata(this Group group)
        {
            // Attempt to parse legacy dataset metadata first.
            if (!string.IsNullOrWhiteSpace(group.Description) && TryParseDatasetMetadata(group.Description, out LegacyDatasetMetadata dataset))
            {
                // Description-based metadata wins when both are present, so a group carrying both
                // returns the legacy form.
                return dataset;
            }

            // Otherwise attempt to parse the dataset metadata.
            if (TryParseDatasetMetadata(group, out DatasetMetadata modernDataset))
            {
                return modernDataset;
            }

            // Null means neither source held metadata that passed its IsValid check.
            return null;
        }

        /// <summary>
        /// Attempts to parse the dataset metadata from the additional data in the <paramref name="group"/>.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="dataset">The <see cref="DatasetMetadata"/> if parsing succeeds.</param>
        /// <returns></returns>
        private static bool TryParseDatasetMetadata<T>(Group group, out T dataset) where T : DatasetMetadata
        {
            // A key present with a null value counts as absent.
            if (group?.AdditionalData != null && group.AdditionalData.TryGetValue(GroupDatasetMetadata, out var metadata) && metadata != null)
            {
                // A value that is not a JObject becomes null here, and InternalTryParse then
                // reports failure.
                return InternalTryParse(metadata as JObject, out dataset);
            }
            dataset = default;
            return false;
        }

        /// <summary>
        /// Attempts to parse the dataset metadata from the <paramref name="description"/>.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="dataset">The <see cref="DatasetMetadata"/> if parsing succeeds.</param>
        /// <returns></returns>
        private static bool TryParseDatasetMetadata<T>(string description, out T dataset) where T : DatasetMetadata
        {
            // Descriptions are free text, so malformed JSON is expected and turns into a false
            // result instead of an exception.
            try
            {
                var jToken = JObject.Parse(description);
                return InternalTryParse(jToken, out dataset);
            }
            catch (JsonException)
            {
                dataset = default;
                return false;
            }
        }

        private static bool InternalTryParse<T>(JObject metadata, out T dataset) where T : DatasetMetadata
        {
            // Deserialising into T applies the subtype's own IsValid rules, such as the legacy
            // type check.
            var data = metadata?.ToObject<T>();

            if (data != null && data.IsValid)
            {
                dataset = data;
                return true;
            }
            
            dataset = default;
            return false;
        }
    }
}
