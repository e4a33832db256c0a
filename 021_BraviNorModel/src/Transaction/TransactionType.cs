/*
 * Kinds of transaction, from image-only to supplier payment, with values spaced by ten.
 */
namespace BraviNor.Model.Transaction
{
    public enum TransactionType
    {
        ImageOnly = 0,
        Expense = 10,
        Income = 20,
        CustomerInvoice = 30,
        CustomerReceipt = 40,
        SupplierInvoice = 50,
        SupplierPayment = 60
    }
}
