/*
 * Bit flags that can be combined: BankPayment|CashPayment gives 3. Unknown, zero, means no flag is
 * set.
 */
using System;
namespace BraviNor.UI.Core.Extensions
{
    [Flags]
    public enum UITransactionTypes
    {
        Unknown = 0,
        BankPayment = 1,
        CashPayment = 1<<1, //2
        CreditCardPayment = 1<<2 //4 etc
    }
}
