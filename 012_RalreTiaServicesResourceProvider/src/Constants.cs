/*
 * Shared read-only literals for the SharePoint provider: the root site key, list-name and
 * not-found formats, property and verb prefixes, and a delimiter character.
 */
namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    internal static class Constants
	{
        public static readonly string ROOT = "root";
        /// <summary>
        /// These format strings expect one argument for {0}; calling String.Format with none throws
        /// FormatException.
        /// </summary>
        public static readonly string LISTNAME_FORMAT = "sage.overdrive.{0}.default";
        public static readonly string LISTNAME_SENSITIVE_FORMAT = "sage.overdrive.{0}.sensitive";
        public static readonly string PROPERTY_PREFIX = "od_";
        public static readonly string VERBS_PREFIX = "_verbs-";
        public static readonly char DELIMINATOR = '_';
        public static readonly string CONTRACT = "contract";
        public static readonly string SETTINGS = "settings";
        public static readonly string DEFAULT = "default";
        public static readonly string NotFound = "Unable to find entity with ID: {0}";
    }
}
