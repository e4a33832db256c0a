/*
 * Contract for company-scoped transaction storage: reading all, pending or single transactions,
 * and building a new transaction of a given type from image bytes. It also covers inserting or
 * replacing one or many transactions. Every call takes the company explicitly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Model;
using BraviNor.Model.Transaction;

namespace BraviNor.Core.Interfaces
{
    public interface ITransactionRepository
    {
        Task<IEnumerable<TransactionBase>> GetAllTransactionsAsync(Company company);
        Task<IEnumerable<TransactionBase>> GetPendingTransactionsAsync(Company company);
        Task<TransactionBase> GetTransactionByIdAsync(Company company, string transactionId);
        Task<TTransaction> BuildNewTransactionAsync<TTransaction>(Company company, byte[] imageBytes) where TTransaction : TransactionBase;
        Task<bool> UpsertTransactionAsync(Company company, TransactionBase transaction);
        Task<bool> UpsertTransactionsAsync(Company company, IEnumerable<TransactionBase> transactions);
    }
}
