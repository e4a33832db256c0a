/*
 * A payload that carries no amounts, only bank account, customer and supplier references. Its
 * constructor fixes TransactionType to ImageOnly.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class ImageOnly : BaseLegacyTransaction
    {

        public ImageOnly()
        {
            TransactionType = TransactionType.ImageOnly;
        }

        public ContractBase BankAccount { get; set; }

        public ContractBase Customer { get; set; }

        public ContractBase Supplier { get; set; }
    }
}
