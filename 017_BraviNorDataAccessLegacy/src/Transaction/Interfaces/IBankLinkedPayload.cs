/*
 * Lets code read or set BankAccount on any payload that implements this interface.
 */
namespace BraviNor.DataAccess.Legacy.Transaction.Interfaces
{
    public interface IBankLinkedPayload
    {
        LegacyModel.ContractBase BankAccount { get; set; }
    }
}
