using System.Globalization;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;

namespace BraviNor.UI.Core
{
    /// <summary>
    /// The count of wrong passcode entries, kept in the secure store under passcode_attempts.
    /// </summary>
    public static class SecureDataRepositoryExtensions
    {
        /// <summary>
        /// Zero when no count is stored.
        /// </summary>
        public static int RetrievePasscodeAttemptCount(this ISecureDataRepository repository)
        {
            var count = repository.RetrieveValue(SecureDataKey.passcode_attempts);
            return string.IsNullOrEmpty(count) ? 0 : int.Parse(count, CultureInfo.InvariantCulture);
        }

        public static void SetPasscodeAttemptCount(this ISecureDataRepository repository, int count)
        {
            repository.UpsertValue(SecureDataKey.passcode_attempts, count.ToString(CultureInfo.InvariantCulture));
        }
    }
}
