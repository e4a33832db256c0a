using BraviNor.DataAccess.Legacy.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Legacy.Interfaces
{
    /// <summary>
    /// Provides a method of migrating data from the previous version of the application.
    /// </summary>
    public interface IDatasetMigrator
    {
        /// <summary>
        /// Attempts to migrate data from the previous version of the application.
        /// </summary>
        Task<IEnumerable<TransactionMigrationResult>> AttemptToMigrateLegacyTransactionsAsync();
    }
}
