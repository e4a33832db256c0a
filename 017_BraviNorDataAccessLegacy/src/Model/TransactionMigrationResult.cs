using BraviNor.Model.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.Model
{
    /// <summary>
    /// The outcome for one migrated transaction: saved with its company's transactions, or the
    /// error that stopped the save.
    /// </summary>
    public class TransactionMigrationResult
    {
        public TransactionMigrationResult(TransactionBase transaction, Exception error = null)
        {
            Transaction = transaction;
            Error = error;
        }

        public TransactionBase Transaction { get; }

        public Exception Error { get; }

        public bool Success => Error == null;
    }
}
