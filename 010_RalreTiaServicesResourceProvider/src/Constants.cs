/*
 * Shared constants for the Excel resource provider: configuration keys, a data-folder path, and
 * the header name that carries a Graph workbook session. VERB_SHEET is built from
 * EXCEL_FILE_EXTENSION, giving "_verbs.xlsx"; this works because static readonly fields initialize
 * in declaration order, so the extension is set first.
 */
namespace RalreTia.Services.Resource.Provider.Excel
{
    internal static class Constants
    {

        public static readonly string HEADERS = ".HEADERS";


        public static readonly string TABLE_ID = ".TABLE_ID";
        public static readonly string SETTINGS = "SETTINGS";

        /// <summary>
        /// The excel file extension
        /// </summary>
        public static readonly string EXCEL_FILE_EXTENSION = "xlsx";


        /// <summary>
        /// The verb sheet
        /// </summary>
        public static readonly string VERB_SHEET = $"_verbs.{EXCEL_FILE_EXTENSION}";
        /// <summary>
        /// Passed alongside the DATA_FOLDER key to the configuration resolver when the factory
        /// locates the data folder.
        /// </summary>
        public static readonly string EXCEL_PATH = "sageData";
        public static readonly string CONTRACT = "contract";

        public static readonly string DEFAULT = "default";

        public static readonly string DATA_FOLDER = "DATA_FOLDER";

        public static readonly string WORKBOOK_SESSION_ID_HEADER = "workbook-session-id";

        public static readonly string DELETE = "DELETE";

        public static readonly char DELIMINATOR = '.';






    }
}
