/*
 * Holds the error message format strings for string.Format. The entity-not-found message takes the
 * id first and the type second, and the others take a single name.
 */
namespace RalreTia.Services.Resource.Provider.Excel
{
    internal static class ResourceConstants
    {
        public static readonly string ErrorEntityNotFound = "Error: Unable to locate entity. Id: {0}, Type: {1}";
        public static readonly string ErrorEntityTableNotFound = "Error: Unable to locate {0} workbook table. Please ensure it exists";
        public static readonly string ErrorEntityWorkbookNotFound = "Error: Unable to locate {0} workbook. Please ensure it exists";
        public static readonly string ErrorSageDataFolderNotFound = "Error: Unable to locate sageData folder. Please ensure it exists.";
    }
}
