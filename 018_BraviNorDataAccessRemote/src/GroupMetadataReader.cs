/*
 * Extracts a company's dataset metadata from a Graph group, trying JSON in the group description
 * first and then the schema extension property in AdditionalData. Each source is deserialized with
 * Newtonsoft and is accepted only when the result reports IsValid; every parse failure is caught
 * and turned into false.
 */
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using BraviNor.DataAccess.Remote.Interfaces;
using BraviNor.DataAccess.Remote.Model;
using RalreTia.Services.Resource.Provider.Graph;
using System;

namespace BraviNor.DataAccess.Remote
{
    public class GroupMetadataReader : IGroupMetadataReader
    {
        public bool TryExtractDatasetMetadata(Group group, out DatasetMetadata metadata)
        {
            // A null group throws before the try; after that point, any failure ends as false with
            // metadata null.
            if (group == null) throw new ArgumentNullException(nameof(group));

            metadata = null;
            try
            {
                LegacyDatasetMetadata legacyMetadata;
                // The out variable fixes the type parameter, so description JSON is deserialized
                // as LegacyDatasetMetadata; when both sources are valid, the description wins over
                // the extension data.
                if (!string.IsNullOrWhiteSpace(group.Description) && TryParseDatasetMetadata(group.Description, out legacyMetadata))
                {
                    metadata = legacyMetadata;
                    return true;
                }

                if(TryExtractGroupSchemaExtensionData(group, out DatasetMetadata extensionMetadata))
                {
                    metadata = extensionMetadata;
                    return true;
                }
            }
            catch (Exception ex) { }
            return false;
        }

        private bool TryExtractGroupSchemaExtensionData<TDatasetMetadata>(Group group, out TDatasetMetadata data) where TDatasetMetadata : DatasetMetadata
        {
            data = null;
            try
            {
                if(group?.AdditionalData != null 
                    && group.AdditionalData.ContainsKey("extlri6wn9h_overdriveCompany"))
                {
                    var settings = group.AdditionalData["extlri6wn9h_overdriveCompany"];
                    if(settings != null)
                    {
                        // A value that is not a JObject becomes null here, and the exception this
                        // causes during parsing is caught, giving false.
                        return TryParseDatasetMetadata(settings as JObject, out data);
                    }
                }
            }
            catch (Exception ex) { ex.ToString(); }
            return false;
        }

        private bool TryParseDatasetMetadata<TDatasetMetadata>(JObject jObject, out TDatasetMetadata metadata) where TDatasetMetadata : DatasetMetadata
        {
            metadata = null;
            try
            {
                TDatasetMetadata parsedMetadata = jObject.ToObject<TDatasetMetadata>();
                // Deserializing is not enough on its own: an object that parses but fails IsValid
                // is rejected.
                if(parsedMetadata != null && parsedMetadata.IsValid)
                {
                    metadata = parsedMetadata;
                    return true;
                }
            }
            catch (Exception ex) { ex.ToString(); }
            return false;
        }
        private bool TryParseDatasetMetadata<TDatasetMetadata>(string json, out TDatasetMetadata metadata) where TDatasetMetadata : DatasetMetadata
        {
            metadata = null;
            try
            {
                // A blank string returns false without parsing; malformed JSON throws from
                // JObject.Parse and is caught.
                if(!string.IsNullOrWhiteSpace(json))
                {
                    JObject jObject = JObject.Parse(json);
                    return TryParseDatasetMetadata(jObject, out metadata);
                }
            }
            catch (Exception ex) { ex.ToString(); }
            return false;
        }
    }
}
