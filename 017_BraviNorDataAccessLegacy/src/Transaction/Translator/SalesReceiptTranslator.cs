/*
 * Translates a legacy SalesReceipt activity into a CustomerReceiptTransaction. The constructor
 * arguments come from inherited helpers given the whole ActivityItem, and the ledger fields come
 * from helpers given the Payload. Unlike ReceiptTranslator it maps Customer and sets no Account,
 * since SalesReceipt has no Nominal. A new Guid is created on each call, so ids are not stable
 * across runs.
 */
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class SalesReceiptTranslator : BaseLedgerTransactionTranslator<CustomerReceiptTransaction, SalesReceipt>
    {
        /// <summary>
        /// Every payload access uses ?., so a null item or Payload sends null into each helper
        /// rather than failing here.
        /// </summary>
        protected override CustomerReceiptTransaction PerformActivityItemTranslation(ActivityItem<SalesReceipt> activityItem)
        {
            return new CustomerReceiptTransaction(
                Guid.NewGuid().ToString(),
                ResolveCorrellationId(activityItem),
                ResolveCreatedDate(activityItem),
                ResolveTransactionState(activityItem),
                ResolveGroupIdentifier(activityItem),
                ResolveImageFileName(activityItem),
                ResolvePostedDate(activityItem),
                ResolveErrorMessages(activityItem))
            {
                BankAccount = ResolveBankAccountResource(activityItem?.Payload?.BankAccount),
                ChequeNo = ResolveChequeNumber(activityItem?.Payload),
                Customer = ResolveCodedResource<Customer>(activityItem?.Payload?.Customer),
                Date = ResolveTransactionDate(activityItem?.Payload),
                Department = ResolveCodedResource<Division>(activityItem?.Payload?.Department),
                Details = ResolveDetails(activityItem?.Payload),
                Net = ResolveNet(activityItem?.Payload),
                Prefix = ResolvePrefix(activityItem?.Payload),
                Project = ResolveCodedResource<Project>(activityItem?.Payload?.Project),
                Ref = ResolveReference(activityItem?.Payload),
                TaxCode = ResolveTaxCodeResource(activityItem?.Payload?.TaxCode),
                TaxAmounts = ResolveTaxAmounts(activityItem?.Payload)
            };
        }

        /// <summary>
        /// A SalesReceipt starts with an empty ChequeNo, which this turns into null, and other
        /// values are trimmed, for example " 55 " becomes "55".
        /// </summary>
        protected string ResolveChequeNumber(SalesReceipt payment)
        {
            if (!string.IsNullOrWhiteSpace(payment?.ChequeNo))
            {
                return payment.ChequeNo.Trim();
            }
            return null;
        }

        /// <summary>
        /// Date is the transaction date for this payload, and the result is null when the payload
        /// is null.
        /// </summary>
        protected override DateTime? GetTransactionDate(SalesReceipt transaction)
        {
            return transaction?.Date;
        }
    }
}
