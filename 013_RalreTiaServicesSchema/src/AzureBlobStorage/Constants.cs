/*
 * Message texts shared by the blob provider and the schema service. Entries with {0} and {1} are
 * format strings for string.Format; the others are used as they are.
 */
namespace RalreTia.Services.Schema.AzureBlobStorage
{
	internal static class Constants
	{
		public static readonly string ErrorBasePathMustBeUri = "basePath must be a valid URI";
		/// <summary>
		/// {0} is the requested schema id and {1} is the message of the exception that triggered
		/// the fallback.
		/// </summary>
		public static readonly string ErrorFailureFallbackInitiated = "Falling back to default schema. SchemaId: {0}, Reason: {1}";
		public static readonly string ErrorSchemaInvalidSwagger = "Error: The schema provided {0} is not valid swagger. Falling back to default.";
		public static readonly string ErrorSchemaParsingFailed ="An error occurred when attempting to parse the json schema";
		public static readonly string ErrorServiceNotInitialised = "Service not Initialised";
		public static readonly string InfoLoadingEmbeddedSchema = "Loading embedded schema {0}";
		/// <summary>
		/// {0} is the schema id and {1} is the container listing URI.
		/// </summary>
		public static readonly string InfoQueryingSchemaDirectory = "Querying schema {0} directory listing. Uri: {1}";
		/// <summary>
		/// {0} is the schema id and {1} is the URI of the single blob being fetched.
		/// </summary>
		public static readonly string InfoSchemaRequest = "Acquiring validation schema {0} definition. Uri: {1}";
		public static readonly string WarnForceEmbeddedSchema = "Falling back to embedded global schema as unable to acquire requested schema or default global schema";
	}
}
