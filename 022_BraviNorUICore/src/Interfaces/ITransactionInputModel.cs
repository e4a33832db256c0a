/*
 * Input model that can return the TransactionBase it is bound to.
 */
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core.Interfaces
{
    public interface ITransactionInputModel : IInputModel
    {
        TransactionBase GetBoundTransaction();
    }
}
