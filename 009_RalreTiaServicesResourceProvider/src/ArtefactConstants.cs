/*
 * Shared constants: path delimiters, error message texts, an error code string, and the root
 * folder name that artefact paths are built under.
 */
namespace RalreTia.Services.Resource.Provider.Artefacts
{
    internal class ArtefactConstants
    {
        public static readonly char DelimiterForwardSlash = '/';
        public static readonly char DelimiterBackslash = '\\';
        public static readonly string NoFileNameFound = "Unable to retrieve filename";
        /// <summary>
        /// Composite format string whose {0} placeholder takes the filename.
        /// </summary>
        public static readonly string UnableToGetDriveItem = "Unable to retrieve Drive Item with filename: {0}";
        public static readonly string SageArtefactsFolder = "sageArtefacts";
        public static readonly string ItemNotFound = "itemNotFound";
    }
}
