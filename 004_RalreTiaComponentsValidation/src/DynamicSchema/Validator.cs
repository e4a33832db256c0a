using System;
using System.Linq;
using System.Text.RegularExpressions;
using RalreTia.Attributes;
using RalreTia.Components.Validation.DynamicSchema;
using RalreTia.Extensions;
using RalreTia.Components.Validation;
using RalreTia.Services.Resource.Core.Model;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace RalreTia.Components.Validation.DynamicSchema
{
    public class Validator
    {
        private IDictionary<string, JToken> _schema;
        private readonly IEnumerable<string> _ignoreList;

        public Validator(IDictionary<string, JToken> schema)
            : this(schema, new List<string>())
        {
        }

        public Validator(IDictionary<string, JToken> schema, IEnumerable<string> excludedFields)
        {
            _schema = schema ?? throw new ArgumentNullException("schema");
            _ignoreList = excludedFields ?? throw new ArgumentNullException("excludedFields");
        }

        /// <summary>
        /// Validates a given poco contract against a defined contract.
        /// </summary>
        /// <typeparam name="T">Generic representation of the contract being validated.</typeparam>
        /// <param name="model">The contract object being validated.</param>
        /// <param name="result">A <see cref="ValidationResult"/> which contains the validity of the contract and a list of FieldValidationResults.</param>
        /// <param name="throwOnValidationError">Whether to throw a <see cref="ValidationException"/> when the contract is invalid.</param>
        /// <param name="includeUnknownProperties">Whether a set property that the schema does not define is reported as invalid.</param>
        /// <returns>True if the contract is valid.</returns>
        public bool ValidateContract<T>(T model, out ValidationResult result, bool throwOnValidationError = false, bool includeUnknownProperties = false) where T : ModelBase
        {
            // Determine the Type name and defined Schema name.
            var validationAttribute = model.GetType().GetCustomAttribute<ValidationKeyAttribute>();
            // The root name defaults to the camel-cased type name, so schema keys start with it
            // unless a ValidationKeyAttribute supplies another name.
            string rootTypeName = model.GetType().Name.ToCamelCase();
            if (validationAttribute != null)
                rootTypeName = validationAttribute.Name;

            // A fresh result is created on each call, so results never carry over between
            // validations.
            result = new ValidationResult(model);
            InternalValidateContract(model, rootTypeName, result, includeUnknownProperties);

            if (throwOnValidationError && !result.IsValid)
            {
                // The exception is thrown only after all fields have been checked, so it carries
                // every failure, not just the first.
                throw (new ValidationException(result));
            }

            return result.IsValid;
        }

        /// <summary>
        /// Validates a chunk of a Contract by validating all available properties with the schema defintion.
        /// This method recurses over child properties based on whether property types are primitive or not.
        /// </summary>
        /// <remarks>
        /// This method is recursive in nature and will call <see cref="ValidatePrimitiveProperty"/>
        /// to kick off validation of each primitive value.
        /// </remarks>
        /// <typeparam name="T">The type of the POCO being validated.</typeparam>
        /// <param name="model">The POCO object being validated.</param>
        /// <param name="rootName">The root name of the passed in model.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        /// <param name="includeUnknownProperties">Whether a set property that the schema does not define is reported as invalid.</param>
        private void InternalValidateContract<T>(T model, string rootName, ValidationResult result, bool includeUnknownProperties) where T : class
        {
            var properties = model.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var property in properties)
            {
                // Determine Property name and Property Details.
                var validationAttribute = property.GetCustomAttribute<ValidationKeyAttribute>();
                // The same naming rule applies to each member: the attribute name overrides the
                // camel-cased property name, and it becomes the last part of the dotted key.
                string propertyName = property.Name.ToCamelCase();
                if (validationAttribute != null)
                    propertyName = validationAttribute.Name;

                // The schema key is built from the dotted path, while messages report only the
                // plain member name, so nested members with the same name produce identical
                // messages.
                var details = new PropertyDetails($"{rootName}.{propertyName}", property.Name);
                // Ignore matching uses the full dotted schema name, case-insensitively, so
                // ignoring a parent name does not ignore its children; each child name must be
                // listed.
                if (IsOnIgnoreList(details.SchemaName))
                    continue;

                var value = property.GetValue(model);
                if (value == null)
                {
                    // A null value is only checked for being required; no type, length or pattern
                    // rules apply to it.
                    ValidateIfPropertyIsRequired(details, result);
                    continue;
                }

                if (includeUnknownProperties && !IsInSchema(details.SchemaName))
                {
                    result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldUnknown, details.PocoPropertyName), value, details.PocoPropertyName));
                    continue;
                }

                // Strings and other primitives implement IConvertible, so they are validated here
                // and never treated as collections, even though a string is enumerable.
                if (value is IConvertible)
                {
                    ValidatePrimitiveProperty(details, (IConvertible)value, result);
                    continue;
                }

                var collection = value as ICollection;
                if (collection != null)
                {
                    // The count check runs before the items are visited, so an out-of-range list
                    // reports one count error in addition to any per-item errors.
                    ValidateCollectionCount(details, collection.Count, result);
                    foreach (var item in collection)
                    {
                        if (item is IConvertible)
                        {
                            ValidatePrimitiveProperty(details, (IConvertible)item, result);
                        }
                        else
                        {
                            // Collection items share the collection's schema name, so every item
                            // is checked against the same entry, and nested members of item
                            // objects are looked up under that same prefix.
                            InternalValidateContract(item, details.SchemaName, result, includeUnknownProperties);
                        }
                    }
                }
                else
                {
                    // Non-collection, non-primitive values recurse with their schema name as the
                    // new root, so nested keys take the form "parent.child.grandchild".
                    InternalValidateContract(value, details.SchemaName, result, includeUnknownProperties);
                }
            }
        }

        /// <summary>
        /// Checks a given collection property to ensure collection length is within range as defined in the schema.
        /// </summary>
        /// <param name="details">The details of the property, including the full property name within the schema (ie "job.requiredTaxes").</param>
        /// <param name="count">The number of items in the collection.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidateCollectionCount(PropertyDetails details, int count, ValidationResult result)
        {
            JToken definition;
            if (_schema.TryGetValue(details.SchemaName, out definition))
            {
                if (!IsPropertyWithinRange(definition, count))
                {
                    // The message reports only the member name, not the bounds that were broken.
                    result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationArrayCountInvalid, details.PocoPropertyName), null, details.PocoPropertyName));
                }
            }
        }

        /// <summary>
        /// Verifies if a given value is required and will add a validation result if it is required and not present in the passed in value.
        /// </summary>
        /// <param name="details">The details of the property, including the full property name within the schema (ie "job.requiredTaxes") and the property name in the POCO.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private bool ValidateIfPropertyIsRequired(PropertyDetails details, ValidationResult result)
        {
            JToken definition;
            if (_schema.TryGetValue(details.SchemaName, out definition))
            {
                // A missing or non-boolean "isRequired" counts as false.
                if (IsPropertyTrue(definition, "isRequired"))
                {
                    result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldIsRequired, details.PocoPropertyName), null, details.PocoPropertyName));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines if a specific value is set to True in a given schema definition.
        /// </summary>
        /// <param name="definition">The schema definition to search.</param>
        /// <param name="key">The property key within the defintion.</param>
        /// <returns>True, if the property is present and evaluates to true. False otherwise (missing or false).</returns>
        private bool IsPropertyTrue(JToken definition, string key)
        {
            return definition.TryGetValue(key, false);
        }

        /// <summary>
        /// Determines if the value provded is between the Min and Max values in the definition.
        /// </summary>
        /// <param name="definition">The definition to search.</param>
        /// <param name="count">The value to validate.</param>
        /// <returns>True if the value is within the range specified.</returns>
        private bool IsPropertyWithinRange(JToken definition, int count)
        {
            var min = definition.TryGetValue("minItems", -1);
            var max = definition.TryGetValue("maxItems", -1);

            if (min == -1 && max == -1)
                return true;

            // A count below minItems fails even when only minItems is set; maxItems is checked
            // only when present. Example: minItems 1, no maxItems, count 0 fails; count 50 passes.
            // A schema value of -1 is indistinguishable from an absent key.
            if (count < min || (max != -1 && count > max))
                return false;

            return true;
        }

        /// <summary>
        /// Verifies if a given primitive value matches the criteria defined in a schema.
        /// </summary>
        /// <typeparam name="T">The type of the value being validated.</typeparam>
        /// <param name="details">The schema property name and contract defined property name to validate.</param>
        /// <param name="value">The contract value.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidatePrimitiveProperty<T>(PropertyDetails details, T value, ValidationResult result) where T : IConvertible
        {
            JToken definition;
            if (_schema.TryGetValue(details.SchemaName, out definition))
            {
                // An unknown or missing "type" falls to the default branch, so the property gets
                // no primitive checks at all.
                string type = definition.TryGetValue("type", string.Empty);

                switch (type)
                {
                    case "string":
                        ValidateString(details, value, definition, result);
                        break;
                    case "number":
                        // Any integral or floating-point value passes: the type codes from SByte
                        // through Decimal.
                        if (value.GetTypeCode() < TypeCode.SByte || value.GetTypeCode() > TypeCode.Decimal)
                            result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldTypeIncorrect, details.PocoPropertyName), value, details.PocoPropertyName));
                        break;
                    case "boolean":
                        ValidateIsType<T, Boolean>(details.PocoPropertyName, value, result);
                        break;
                    case "object":
                        // An "object" definition is validated with the same string rules as
                        // "string", using the value's ToString text.
                        ValidateObject(details, value, definition, result);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Determines if an object is a given type.
        /// </summary>
        /// <typeparam name="T">The type of object.</typeparam>
        /// <typeparam name="U">The type being checked against.</typeparam>
        /// <param name="propertyName">The property name of the value.</param>
        /// <param name="value">The value being checked.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidateIsType<T, U>(string propertyName, T value, ValidationResult result) where T : IConvertible
        {
            if (!(value is U))
                result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldTypeIncorrect, propertyName), value, propertyName));
        }

        /// <summary>
        /// Validates a property as a Json Object.
        /// </summary>
        /// <typeparam name="T">The type of the value (likely a string type).</typeparam>
        /// <param name="details">The schema property name within the definition.</param>
        /// <param name="value">The value being checked.</param>
        /// <param name="definition">The schema definition object.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidateObject<T>(PropertyDetails details, T value, JToken definition, ValidationResult result) where T : IConvertible
        {
            ValidateString(details, value, definition, result);
        }

        /// <summary>
        /// Validates a generic string property based on schema order.
        /// </summary>
        /// <typeparam name="T">The type of the value (typically a string).</typeparam>
        /// <param name="details">The schema property name for the given value.</param>
        /// <param name="value">The value to validate.</param>
        /// <param name="definition">The schema definition object.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidateString<T>(PropertyDetails details, T value, JToken definition, ValidationResult result) where T : IConvertible
        {
            var stringValue = value.ToString();
            var pattern = definition.TryGetValue("pattern", string.Empty);
            var maxLength = definition.TryGetValue("maxLength", -1);
            var format = definition.TryGetValue("format", string.Empty);

            // Skip further validation if value is empty
            if (string.IsNullOrEmpty(stringValue) && ValidateIfPropertyIsRequired(details, result))
                return;

            // A "date" or "date-time" format replaces the length and pattern checks rather than
            // adding to them.
            switch (format)
            {
                case "date":
                case "date-time":
                    // TryParse uses the current culture, so whether a value parses can depend on
                    // the thread's culture settings.
                    ValidateDateTimeConversion(details.PocoPropertyName, stringValue, result);
                    break;
                default:
                    ValidateStringLength(details.PocoPropertyName, stringValue, maxLength, result);
                    ValidatePatternMatch(details.PocoPropertyName, stringValue, pattern, result); // custom pattern matching   
                    break;
            }
        }

        /// <summary>
        /// Checks if a given value matches a given regular expression.
        /// </summary>
        /// <param name="propertyName">The property name of the current validation value (for result messaging).</param>
        /// <param name="strValue">The value to validate against the pattern.</param>
        /// <param name="pattern">The pattern to validate the value against.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidatePatternMatch(string propertyName, string strValue, string pattern, ValidationResult result)
        {
            if (!string.IsNullOrWhiteSpace(pattern))
            {
                // A new Regex is built for every value, and the pattern is unanchored unless the
                // schema adds ^ and $, so a match anywhere in the string passes.
                Regex regex = new Regex(pattern);
                if (!regex.IsMatch(strValue))
                    result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldPatternMismatch, propertyName), strValue, propertyName));
            }
        }

        /// <summary>
        /// Validates that a given string is of a defined length.
        /// </summary>
        /// <param name="propertyName">The property name of the value being validated.</param>
        /// <param name="strValue">The value being validated.</param>
        /// <param name="maxLength">The maximum expected string length.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private static void ValidateStringLength(string propertyName, string strValue, int maxLength, ValidationResult result)
        {
            // A maxLength of zero or less, including the -1 default for a missing key, disables
            // the length check.
            if (maxLength > 0 && strValue.Length > maxLength)
                result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldExceedsMaxLength, maxLength, propertyName), strValue, propertyName));
        }

        /// <summary>
        /// Verifies a given value can be parsed as a DateTime value.
        /// </summary>
        /// <param name="propertyName">The property name being validated.</param>
        /// <param name="value">The value being validated.</param>
        /// <param name="result">The <see cref="ValidationResult"/> instance to record validation results within.</param>
        private void ValidateDateTimeConversion(string propertyName, string value, ValidationResult result)
        {
            DateTime dateTime;
            if (!DateTime.TryParse(value, out dateTime))
                result.AddResult(new FieldValidationResult(string.Format(ResourceConstants.ErrorValidationFieldTypeIncorrect, propertyName), value, propertyName));
        }

        /// <summary>
        /// A name is in the schema when it has an entry of its own or is the parent of one.
        /// </summary>
        private bool IsInSchema(string schemaName)
        {
            return _schema.ContainsKey(schemaName) || _schema.Keys.Any(k => k.StartsWith(schemaName + ".", StringComparison.Ordinal));
        }

        private bool IsOnIgnoreList(string schemaName)
        {
            // This is a linear scan over the list for every member visited.
            return _ignoreList.Contains(schemaName, StringComparer.InvariantCultureIgnoreCase);
        }

        class PropertyDetails
        {
            /// <summary>
            /// Gets the Schema Name of the property being validated.
            /// </summary>
            public string SchemaName { get; }

            /// <summary>
            /// Gets the POCO property being validated.
            /// </summary>
            public string PocoPropertyName { get; }

            /// <summary>
            /// Initializes a new instance of the <see cref="PropertyDetails"/> class.
            /// </summary>
            /// <param name="schemaName">The schema name.</param>
            /// <param name="pocoPropertyName">The POCO property name.</param>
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
        /// Attempts to safely get a value of a specific type from a JToken object.
        /// </summary>
        /// <typeparam name="T">The type of object returned.</typeparam>
        /// <param name="token">The JToken object to find the value in.</param>
        /// <param name="key">The Key which identifies the property in the object.</param>
        /// <param name="defaultValue">The default vlaue to use if no value is found.</param>
        /// <returns>An object of the type specified.</returns>
        public static T TryGetValue<T>(this JToken token, string key, T defaultValue)
        {
            // Indexing by string key is only supported on JObject tokens; other token kinds do not
            // return null here.
            var property = token[key];
            if (property == null)
                return defaultValue;

            try
            {
                return property.ToObject<T>();
            }
            catch
            {
            }

            return defaultValue;
        }
    }
}
