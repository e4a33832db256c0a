using BraviNor.Model.Transaction;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Legacy.Interfaces
{
    /// <summary>
    /// Defines a service to parse transactions from the legacy data format into something portable.
    /// </summary>
    public interface ITransactionParser
    {
        /// <summary>
        /// Attempt to parse the data from a JSON encoded legacy data store to portable transactions.
        /// </summary>
        Task<IEnumerable<TransactionBase>> ExtractFromJsonAsync(string legacyTransactionJson);
    }
}
