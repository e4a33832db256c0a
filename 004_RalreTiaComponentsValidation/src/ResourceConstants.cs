/*
 * Message templates for the validation component, written as composite format strings for
 * string.Format. Most take the property name at index 1, while the ErrorValidation messages take
 * their subject at index 0. The provider uses SchemaIsRequired when the schema service returns no
 * schema.
 */
namespace RalreTia.Components.Validation
{
    internal static class ResourceConstants
    {
        /// <summary>
        /// Templates that reference only {1} still need an argument at index 0 when formatted. With
        /// a single argument, string.Format throws a FormatException.
        /// </summary>
        public static readonly string AttributesInvalid = "The specified attributes collection for property '{1}' is not valid.";
        public static readonly string EmptyAttributeKeyNotAllowed = "An empty attribute key is not allowed for the property '{1}'.";
        public static readonly string EmptyDictionaryNotAllowed = "An empty dictionary is not allowed for the property '{1}'.";
        public static readonly string EmptyGuidNotAllowed = "An empty GUID is not allowed for the property '{1}'.";
        public static readonly string EmptyTypeNotAllowed = "An empty Type is not allowed for the property '{1}'.";
        public static readonly string ErrorValidationArrayCountInvalid = "The supplied array property does not match min/max count requirements: {0}";
        /// <summary>
        /// Takes two arguments: {0} is the maximum length and {1} is the property.
        /// </summary>
        public static readonly string ErrorValidationFieldExceedsMaxLength = "The supplied property exceeds max length ({0}) constraints: {1}";
        public static readonly string ErrorValidationFieldIsRequired = "The supplied property is a required field: {0}";
        public static readonly string ErrorValidationFieldPatternMismatch = "The supplied property does not match the required regex pattern: {0}";
        public static readonly string ErrorValidationFieldTypeIncorrect = "The supplied property does not match the schema type requirements: {0}";
        public static readonly string ErrorValidationFieldUnknown = "The supplied property is not defined in the schema: {0}";
        public static readonly string FormatDoesNotMatchMessage = "{1}: Invalid string entered, the format does not match the required format.";
        /// <summary>
        /// Has no placeholders and is used exactly as written.
        /// </summary>
        public static readonly string InvalidEmailAddress = "Invalid Email Address";
        public static readonly string InvalidGuid = "An invalid GUID was supplied for the property '{1}'.";
        public static readonly string InvalidStream = "An invalid Stream was supplied for the property '{1}'.";
        public static readonly string InvalidString = "The specified string is invalid.";
        public static readonly string InvalidStringLength = "The string specified for the property '{1}' has an invalid length.";
        public static readonly string NotAssemblyQualifiedNameMessage = "The property '{1}' is not a valid assembly qualified name.";
        public static readonly string NotAssignableMessage = "The property '{1}' is not assignable to the required type.";
        public static readonly string NotFileMessage = "The property '{1}' is not a valid file.";
        public static readonly string NotFolderMessage = "The property '{1}' is not a valid folder.";
        public static readonly string NotSafeJsonMessage = "The specified json '{1}' contains some unsafe characters.";
        public static readonly string NotSafeTextMessage = "{1}: Invalid string entered, please use characters \"a-z\", \"A-Z\" and \"0-9_ .-\"";
        public static readonly string NotUriMessage = "The property '{1}' is not a valid uri.";
        public static readonly string NullObjectNotAllowed = "A null value is not allowed for the property '{1}'.";
        public static readonly string NullStreamNotAllowed = "A null Stream is not allowed for the property '{1}'.";
        public static readonly string OnlyEmptyGuidPermitted = "Only an empty GUID is allowed for the property '{1}'.";
        /// <summary>
        /// Becomes the message of the NullSchemaException thrown during schema lookup, which stops
        /// the whole write batch.
        /// </summary>
        public static readonly string SchemaIsRequired = "Schema is required to process. Cannot validate against null.";
        /// <summary>
        /// Like the other {1}-only templates, it needs two format arguments.
        /// </summary>
        public static readonly string StreamNotWritable = "The supplied Stream is not writable {1}";
    }
}
