/*
 * Maps a PurchasePayment activity item into a SupplierPaymentTransaction with the same envelope
 * and ledger helpers as PaymentTranslator, except that no nominal account is mapped; the payment's
 * Date is the transaction date via GetTransactionDate.
 */
using System;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class PurchasePaymentTranslator : BaseLedgerTransactionTranslator<SupplierPaymentTransaction, LegacyModel.Transaction.PurchasePayment>
    {
        /// <summary>
        /// A fresh GUID id is created per call; the correlation id and image file name are both the
        /// trimmed activity ID, and a blank ID throws.
        /// </summary>
        protected override SupplierPaymentTransaction PerformActivityItemTranslation(ActivityItem<LegacyModel.Transaction.PurchasePayment> activityItem)
        {
            // construct base transaction
            var result =
                new SupplierPaymentTransaction(id: Guid.NewGuid().ToString(),
                    correlationId: ResolveCorrellationId(activityItem),
                    created: ResolveCreatedDate(activityItem),
                    state: ResolveTransactionState(activityItem),
                    groupIdentifier: ResolveGroupIdentifier(activityItem),
                    imageFileName: ResolveImageFileName(activityItem),
                    posted: ResolvePostedDate(activityItem),
                    messages: ResolveErrorMessages(activityItem));

            // assign of resources and properties
            result.BankAccount = ResolveBankAccountResource(activityItem?.Payload?.BankAccount);
            result.ChequeNo = ResolveChequeNumber(activityItem?.Payload);
            // A null Date on the payment becomes DateTime.MinValue at midnight rather than leaving
            // Date unset.
            result.Date = ResolveTransactionDate(activityItem?.Payload);
            result.Department = ResolveCodedResource<Division>(activityItem?.Payload?.Department);
            result.Details = ResolveDetails(activityItem?.Payload);
            result.Net = ResolveNet(activityItem?.Payload);
            result.Prefix = ResolvePrefix(activityItem?.Payload);
            result.Project = ResolveCodedResource<Project>(activityItem?.Payload?.Project);
            result.Ref = ResolveReference(activityItem?.Payload);
            result.Supplier = ResolveCodedResource<Supplier>(activityItem?.Payload?.Supplier);
            result.TaxCode = ResolveTaxCodeResource(activityItem?.Payload?.TaxCode);
            // Returns null when the primary TaxCode is missing, otherwise grouped pairs or the VAT
            // amount as resolved in the base class.
            result.TaxAmounts = ResolveTaxAmounts(activityItem?.Payload);

            // return the mapped transaction
            return result;
        }

        /// <summary>
        /// Same trimming rule as the other cheque number resolvers: blank or null gives null.
        /// </summary>
        protected string ResolveChequeNumber(LegacyModel.Transaction.PurchasePayment payment)
        {
            if (!String.IsNullOrWhiteSpace(payment?.ChequeNo))
            {
                return payment.ChequeNo.Trim();
            }

            return null;
        }

        /// <summary>
        /// Points ResolveTransactionDate at the payment's Date; a null payment gives null.
        /// </summary>
        protected override DateTime? GetTransactionDate(PurchasePayment transaction)
        {
            return transaction?.Date;
        }
    }
}
