using BraviNor.DataAccess.Legacy.Interfaces;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    /// <summary>
    /// One translator per payload class: ImageOnly to an image-only transaction, Payment to an
    /// expense, Receipt to income, SalesInvoiceSRA and SalesReceipt to a customer invoice and
    /// receipt, PurchaseInvoicePPA and PurchasePayment to a supplier invoice and payment.
    /// </summary>
    public class TranslatorFactory : ITranslatorFactory
    {
        public IActivityItemTranslator BuildTranslator(ActivityItem<BaseLegacyTransaction> activity)
        {
            switch (activity?.Payload)
            {
                case ImageOnly _:
                    return new ImageOnlyTranslator();
                case LegacyModel.Transaction.Payment _:
                    return new PaymentTranslator();
                case Receipt _:
                    return new ReceiptTranslator();
                case SalesInvoiceSRA _:
                    return new SalesInvoiceTranslator();
                case SalesReceipt _:
                    return new SalesReceiptTranslator();
                case PurchaseInvoicePPA _:
                    return new PurchaseInvoiceTranslator();
                case LegacyModel.Transaction.PurchasePayment _:
                    return new PurchasePaymentTranslator();
                default:
                    throw new ArgumentException($"No translator for payload '{activity?.Payload?.GetType().Name}'", nameof(activity));
            }
        }
    }
}
