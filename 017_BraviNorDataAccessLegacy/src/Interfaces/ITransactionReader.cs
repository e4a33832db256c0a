using BraviNor.DataAccess.Legacy.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Legacy.Interfaces
{
    /// <summary>
    /// Provides a piece of function to read transactions from persistent storage.
    /// </summary>
    public interface ITransactionReader
    {
        /// <summary>
        /// Attempts to read data from persistent storage.
        /// </summary>
        Task<IEnumerable<TransactionSet>> ReadTransactionsAsync();

        /// <summary>
        /// Attempts to delete a transaction file.
        /// </summary>
        Task AttemptToDeleteTransactionFileAsync();

        /// <summary>
        /// Test the existence of the transaction file.
        /// </summary>
        Task<bool> TransactionFileExistsAsync();
    }
}
