/*
 * Capture screen types. Unknown is zero, so an unset value defaults to it.
 */
namespace BraviNor.UI.Core.Extensions
{
    public enum UICaptureTransactionType
    {
        Unknown = 0,
        Expense,
        Income,
        CustomerInvoice,
        CustomerReceipt,
        SupplierInvoice,
        SupplierPayment,
        Transactions
    }
}
