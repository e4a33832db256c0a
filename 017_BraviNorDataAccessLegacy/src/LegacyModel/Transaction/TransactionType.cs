/*
 * Lists the kinds of legacy payload. The values are implicit, running from ImageOnly = 0 to PIP =
 * 16, so inserting or reordering members changes every later number.
 */
namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public enum TransactionType
    {
        ImageOnly,

        BankPayment, 
        BankReceipt, 

        CashPayment, 
        CashReceipt, 

        CreditCardPayment, 
        CreditCardReceipt, 

        VP,
        VR,

        SalesInvoice,
        SalesReceipt,
        SalesReceiptOnAccount,
        SIR, 

        PurchaseInvoice, 
        PurchasePaymentOnAccount, 
        PurchasePayment, 
        PIP
    }
}
