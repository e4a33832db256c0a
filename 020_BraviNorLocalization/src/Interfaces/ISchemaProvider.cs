/*
 * Contract for looking up regional and transaction schemas asynchronously, keyed by company.
 */
using System.Threading.Tasks;
using BraviNor.Model;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction;

namespace BraviNor.Localization.Interfaces
{
    public interface ISchemaProvider
    {
        Task<RegionalSchema> GetSchemaAsync(Company company);
        /// <summary>
        /// Narrows the lookup by transaction type as well as company.
        /// </summary>
        Task<TransactionSchema> GetTransactionSchemaAsync(Company company, TransactionType transactionType);
    }
}
