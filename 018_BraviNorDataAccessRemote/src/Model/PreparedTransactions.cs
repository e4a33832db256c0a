namespace BraviNor.DataAccess.Remote.Model
{
    /// <summary>
    /// The payloads a captured ledger transaction is posted as: the transaction itself and, for a
    /// paid invoice, the payment linked to it.
    /// </summary>
    public class PreparedTransactions
    {
        /// <summary>
        /// The captured transaction; always posted, and posted first.
        /// </summary>
        public TransactionPayload Main { get; set; }

        /// <summary>
        /// The payment of a paid invoice, or null.
        /// </summary>
        public TransactionPayload Additional { get; set; }
    }
}
