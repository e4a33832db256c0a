/*
 * Contract for synchronizing a company's dataset and its transactions under an authentication
 * context, plus uploading a single transaction; each operation reports its outcome as a bool.
 */
using System.Threading.Tasks;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.Transaction;

namespace BraviNor.Core.Interfaces
{
    public interface IDatasetSynchronizer
    {
        Task<bool> SynchronizeDatasetAsync(AuthenticationContext context, Company company);
        Task<bool> SynchronizeDatasetTransactionsAsync(AuthenticationContext authContext, Company company);
        Task<bool> TryUploadTransactionAsync(AuthenticationContext authContext, Company company, TransactionBase transaction);
    }
}
