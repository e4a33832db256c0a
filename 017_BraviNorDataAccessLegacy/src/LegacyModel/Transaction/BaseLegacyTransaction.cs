/*
 * The common root of legacy payloads, holding the Company; only subclasses can set
 * TransactionType.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public abstract class BaseLegacyTransaction
    {
        public Company Company { get; set; }
        public TransactionType TransactionType { get; protected set; }
    }
}
