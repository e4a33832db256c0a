/*
 * Checks a single value against a schema held as JSON definitions keyed by property name.
 * ValidateValue sends null values to the required check, collections to a count check and then to
 * per-item checks, and other values to a dispatch on the definition's type entry; string-like
 * values then pass through format, length and pattern rules. Every failure is added to one shared
 * ValidationResults, and a key with no definition passes unchecked. The JTokenExtensions helper
 * reads each definition entry and falls back to a default when the entry is missing or does not
 * convert.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BraviNor.UI.Core.Validation
{
    public class Validator
    {
        private IDictionary<string, JToken> _schema;

        public Validator(IDictionary<string, JToken> schema)
        {
            if (schema == null)
            {
                throw new ArgumentNullException("schema");
            }

            _schema = schema;
        }

        public bool ValidateValue(string key, object value, out ValidationResults results)
        {
            results = new ValidationResults();
            // The same key serves as the schema lookup name and as the property name recorded on
            // each result.
            var prop = new PropertyDetails(key, key);

            if(value == null)
            {
                ValidateIfPropertyIsRequired(prop, results);
            }
            else if (value is ICollection collectionProperty)
            {
                ValidateCollectionCount(prop, collectionProperty.Count, results);

                // Each null item runs the required check again, so a required collection with two
                // null items gets two results.
                foreach (var item in collectionProperty)
                {
                    if (item == null)
                    {
                        ValidateIfPropertyIsRequired(prop, results);
                    }
                    else
                    {
                        ValidatePrimitiveProperty(prop, item, results);
                    }
                }
            }
            else
            {
                ValidatePrimitiveProperty(prop, value, results);
            }

            // True only when no check added a result.
            return !results.IsInvalid;
        }

        private void ValidateCollectionCount(PropertyDetails details, int count, ValidationResults results)
        {
            if (_schema.TryGetValue(details.SchemaName, out JToken definition))
            {
                if (!IsPropertyWithinRange(definition, count))
                {
                    results.AddResult(
                        new ValidationResult(
                            "Array count invalid",
                            null,
                            details.PocoPropertyName));
                }
            }
        }

        /// <summary>
        /// Returns false only after recording that a missing value is required; an absent
        /// definition, or an isRequired that is missing, false or not a boolean, returns true.
        /// </summary>
        private bool ValidateIfPropertyIsRequired(PropertyDetails details, ValidationResults results)
        {
            if (_schema.TryGetValue(details.SchemaName, out JToken definition))
            {
                if(IsPropertyTrue(definition, "isRequired"))
                {
                    results.AddResult(
                        new ValidationResult(
                            string.Format("Field Required", details.PocoPropertyName),
                            null,
                            details.PocoPropertyName));
                    return false;
                }
            }
            return true;
        }

        private bool IsPropertyTrue(JToken definition, string key)
        {
            return definition.TryGetValue(key, false);
        }

        /// <summary>
        /// A bound of -1 means not set. Example: minItems 2 with no maxItems rejects a count of 1,
        /// and maxItems 3 rejects 4; no count is below -1, so with minItems unset only maxItems
        /// applies.
        /// </summary>
        private bool IsPropertyWithinRange(JToken definition, int count)
        {
            int minItems = definition.TryGetValue("minItems", -1);
            int maxItems = definition.TryGetValue("maxItems", -1);

            if(minItems == -1 && maxItems == -1)
            {
                return true;
            }

            return  !(count < minItems) &&
                    !(maxItems != -1 && count > maxItems);
        }

        private void ValidatePrimitiveProperty(PropertyDetails details, object value, ValidationResults results)
        {
            if (_schema.TryGetValue(details.SchemaName, out JToken definition))
            {
                // A missing or unreadable type yields an empty string, which matches no case, so
                // the value is not checked.
                var type = definition.TryGetValue("type", string.Empty);

                switch (type)
                {
                    case "string":
                        ValidateString(details, value, definition, results);
                        break;
                    case "number":
                        ValidateIsDecimal(details.PocoPropertyName, value, results);
                        break;
                    case "boolean":
                        ValidateIsBool(details.PocoPropertyName, value, results);
                        break;
                    // Object values are checked with the string rules against their ToString text.
                    case "object":
                        ValidateObject(details, value, definition, results);
                        break;
                }
            }
        }

        private void ValidateIsDecimal(string propertyName, object value, ValidationResults results)
        {
            // Null-or-empty text is treated as zero, so an empty number always passes the type
            // check.
            if(string.IsNullOrEmpty(value.ToString()))
            {
                value = "0";
            }

            if (!decimal.TryParse(value.ToString(), out decimal _))
            {
                results.AddResult(
                    new ValidationResult("Field type incorrect", value, propertyName));
            }
        }

        private void ValidateIsBool(string propertyName, object value, ValidationResults results)
        {
            // bool.TryParse accepts only true or false, ignoring case and surrounding white space,
            // so 1 or yes is rejected.
            if (!bool.TryParse(value.ToString(), out bool _))
            {
                results.AddResult(
                    new ValidationResult("Field type incorrect", value, propertyName));
            }
        }

        private void ValidateObject<T>(PropertyDetails details, T value, JToken definition, ValidationResults results)
        {
            ValidateString(details, value, definition, results);
        }

        private void ValidateString<T>(PropertyDetails details, T value, JToken definition, ValidationResults results)
        {
            string strValue = value.ToString();

            var pattern = definition.TryGetValue("pattern", string.Empty);
            var maxLength = definition.TryGetValue("maxLength", -1);
            var format = definition.TryGetValue("format", string.Empty);

            // An empty value that is not required ends here. A required one records the required
            // failure and still runs the format checks below, so an empty required date also gets
            // a type result.
            if (string.IsNullOrEmpty(strValue))
            {
                if (ValidateIfPropertyIsRequired(details, results))
                {
                    return;
                }
            }

            // Date formats replace the length and pattern checks rather than adding to them.
            switch (format)
            {
                case "date":
                case "date-time":
                    ValidateDateTimeConversion(details.PocoPropertyName, strValue, results);
                    break;
                default:
                    ValidateStringLength(details.PocoPropertyName, strValue, maxLength, results);
                    ValidatePatternMatch(details.PocoPropertyName, strValue, pattern, results);
                    break;
            }
        }

        private void ValidatePatternMatch(string propertyName, string strValue, string pattern, ValidationResults results)
        {
            if (!string.IsNullOrWhiteSpace(pattern))
            {
                var re = new Regex(pattern);

                // Regex.IsMatch succeeds on a match anywhere in the text unless the pattern itself
                // anchors with ^ and $.
                if (!re.IsMatch(strValue))
                {
                    results.AddResult(
                        new ValidationResult("Field pattern mismatch", strValue, propertyName));
                }
            }
        }

        private static void ValidateStringLength(string propertyName, string strValue, int maxLength, ValidationResults results)
        {
            // A maxLength of zero or less disables the check. Example: with maxLength 5, the text
            // abcdef has length 6, so a result carrying 5 is added.
            if (maxLength > 0 && strValue.Length > maxLength)
            {
                results.AddResult(
                    new MaxLengthValidationResult(maxLength, strValue, propertyName));
            }
        }

        private void ValidateDateTimeConversion(string propertyName, string value, ValidationResults results)
        {
            // DateTime.TryParse reads the text using the current culture's date formats.
            if (!DateTime.TryParse(value, out DateTime _))
            {
                results.AddResult(
                    new ValidationResult("Field type incorrect", value, propertyName));
            }
        }

        /// <summary>
        /// Pairs the name used to find the schema definition with the name reported on results;
        /// ValidateValue sets both to the same key.
        /// </summary>
        private class PropertyDetails
        {
            public string SchemaName { get; }
            public string PocoPropertyName { get; }

            public PropertyDetails(string schemaName, string pocoPropertyName)
            {
                SchemaName = schemaName;
                PocoPropertyName = pocoPropertyName;
            }
        }
    }

    internal static class JTokenExtensions
    {
        /// <summary>
        /// Returns defaultValue when the key is absent or when ToObject fails to convert,
        /// swallowing the conversion exception.
        /// </summary>
        public static T TryGetValue<T>(this JToken token, string key, T defaultValue)
        {
            var valueToken = token[key];
            if (valueToken == null)
            {
                return defaultValue;
            }

            try
            {
                return valueToken.ToObject<T>();
            }
            catch
            {
            }

            return defaultValue;
        }
    }
}
