using System;
using System.Linq;
using Newtonsoft.Json;

namespace BraviNor.Model.Resource
{
    /// <summary>
    /// Name, Value and Domain have no JsonProperty, so Json.NET maps them by property name.
    /// </summary>
    public class Setting : ResourceBase
    {
        public static class SettingName
        {
            public const string Contract = "contract";
        }

        /// <summary>
        /// The authorization domain of the setting
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// The name of the setting
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value associated with the setting
        /// </summary>
        public string Value { get; set; }


        /// <summary>
        /// Gets a value indicating whether setting is the 'Contract' setting.  
        /// The 'Contract' setting is used by config to determine the name of the default
        /// schema for custom table data mapping.
        /// </summary>
        public bool IsContract
        {
            get
            {
                // Matches SettingName.Contract after trimming. The comparison is case-sensitive,
                // so "Contract" is not the contract setting.
                return "contract".Equals(Name?.Trim(), StringComparison.InvariantCulture);
            }
        }

        /// <summary>
        /// Attempts to parse the name of the default schema from 
        /// the value of the 'Contract' setting.  Returns false if 
        /// schema name could not be parsed from the setting.
        /// </summary>
        /// <param name="schemaName">The name of the default schema</param>
        public bool TryParseDefaultSchema(out string schemaName)
        {
            // schemaName can still hold a blank value when false is returned, so callers should
            // rely on the return value.
            schemaName = null;
            try
            {
                if (IsContract && !string.IsNullOrWhiteSpace(Value))
                {
                    // Value is expected as JSON such as {"default":"Sales"}, which yields
                    // schemaName "Sales".
                    var defaultSchema = JsonConvert.DeserializeObject<DefaultSchema>(Value);
                    schemaName = defaultSchema?.Name;
                    return !string.IsNullOrWhiteSpace(schemaName);
                }
            }
            catch (System.Exception)
            {
                //Don't do anything.
            }
            // Returned for any non-contract setting, a blank Value, malformed JSON, or a missing
            // or blank "default".
            return false;
        }

        /// <summary>
        /// Deserializes the JSON in Value to an instance of <see cref="DefaultSchema"/>.
        /// </summary>
        private class DefaultSchema
        {
            [JsonProperty("default")]
           public string Name { get; set; }
        }
    }
}
