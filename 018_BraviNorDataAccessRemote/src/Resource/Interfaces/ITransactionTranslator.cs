/*
 * Contract for translating a company's ledger transaction into prepared transactions, and for
 * giving the schema transaction type name of any transaction.
 */
using BraviNor.DataAccess.Remote.Model;
using BraviNor.Model;
using BraviNor.Model.Transaction;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote.Resource.Interfaces
{
    public interface ITransactionTranslator
    {
        Task<PreparedTransactions> TranslateFromModelAsync(Company company, LedgerTransaction captureTransaction);

        string GetSchemaTransactionType(TransactionBase captureTransaction);
    }
}
