/*
 * Holds a limit on how many resource sync operations may run at once.
 */
namespace BraviNor.Core.Constants
{
    public static class DataSynchronization
    {
        public const int MaxConcurrentResourceSyncOperations = 3;
    }
}
