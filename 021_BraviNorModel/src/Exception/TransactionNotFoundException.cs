/*
 * Carries the id of a transaction that couldn't be found, trimmed of surrounding whitespace. The
 * id must be non-null for Trim to run.
 */
using System;

namespace BraviNor.Model.Exception
{
    public class TransactionNotFoundException : System.ApplicationException
    {
        public TransactionNotFoundException(string transactionId) : base("Transaction not found")
        {
            TransactionId = transactionId.Trim();
        }

        public string TransactionId { get; private set; }
    }
}
