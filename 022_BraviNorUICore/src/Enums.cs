/*
 * Legacy transaction kinds and VAT schemes. Both start at zero, so default gives ImageOnly or
 * Standard, and later members number consecutively.
 */
namespace BraviNor.UI.Core 
{
    public enum LegacyTransactionType
    {
        ImageOnly = 0,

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

    public enum VATScheme
    {
        Standard = 0,
        StandardCash,
        FlatRate,
        FlatRateCash,
        IrishCash
    }
}
