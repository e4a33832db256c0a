/*
 * Input model that reports its LegacyTransactionType through a read-only property.
 */
namespace BraviNor.UI.Core.Interfaces
{
    public interface IBaseTransaction : IInputModel
    {
        LegacyTransactionType TransactionType { get; }
    }
}
