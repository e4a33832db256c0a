/*
 * Contract for transaction operations without a company parameter, unlike the repository contract.
 * Only upsert-with-upload and synchronization take an authentication context. The rest lists
 * supported types and summaries, looks up by id, creates from image bytes and deletes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Model.Authentication;
using BraviNor.Model.Transaction;

namespace BraviNor.Core.Interfaces
{
    public interface ITransactionService
    {
        Task<IEnumerable<TransactionType>> GetSupportedTransactionTypesAsync();
        Task<IEnumerable<TransactionSummary>> GetAllTransactionsAsync();
        Task<TransactionBase> GetTransactionByIdAsync(string transactionId);
        Task<TTransaction> CreateNewTransactionAsync<TTransaction>(byte[] imageBytes) where TTransaction : TransactionBase;
        Task<TransactionBase> UpsertAndUploadTransactionAsync(AuthenticationContext context, TransactionBase transaction);
        Task<bool> DeleteTransactionAsync(string transactionId);
        Task<bool> SynchronizeTransactionsAsync(AuthenticationContext authContext);
    }
}
