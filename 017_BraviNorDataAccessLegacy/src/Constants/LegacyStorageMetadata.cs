/*
 * Holds the fixed file name and folder name used to locate the legacy transaction file.
 */
namespace BraviNor.DataAccess.Legacy.Constants
{
    public static class LegacyStorageMetadata
    {
        public static class TransactionFile
        {
            public const string FileName = "Activity_file";

            public const string FolderName = "BraviNor";
        }
    }
}
