/*
 * Adds a bank account and a cheque number to the base transaction contract.
 */
using BraviNor.Model.Resource;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IBankTransaction : IBaseTransaction
    {
        BankAccount BankAccount { get; set; }
        string ChequeNo { get; set; }
    }
}
