/*
 * Translates a legacy Receipt activity into an IncomeTransaction. The constructor arguments come
 * from inherited helpers given the whole ActivityItem, and the property values come from helpers
 * given the Payload or its members. Each call creates a new Guid, so translating the same activity
 * twice gives two different transaction ids.
 */
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class ReceiptTranslator : BaseLedgerTransactionTranslator<IncomeTransaction, Receipt>
    {
        /// <summary>
        /// The ?. chain means a missing item or Payload passes null into every payload helper
        /// instead of throwing here.
        /// </summary>
        protected override IncomeTransaction PerformActivityItemTranslation(ActivityItem<Receipt> activityItem)
        {
            return new IncomeTransaction(
                Guid.NewGuid().ToString(),
                ResolveCorrellationId(activityItem),
                ResolveCreatedDate(activityItem),
                ResolveTransactionState(activityItem),
                ResolveGroupIdentifier(activityItem),
                ResolveImageFileName(activityItem),
                ResolvePostedDate(activityItem),
                ResolveErrorMessages(activityItem))
            {
                Account = ResolveCodedResource<Account>(activityItem?.Payload?.Nominal),
                BankAccount = ResolveBankAccountResource(activityItem?.Payload?.BankAccount),
                ChequeNo = ResolveChequeNumber(activityItem?.Payload),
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
        /// A blank or whitespace-only cheque number becomes null, and any other value is trimmed,
        /// so " 001234 " becomes "001234".
        /// </summary>
        protected string ResolveChequeNumber(Receipt payment)
        {
            if (!string.IsNullOrWhiteSpace(payment?.ChequeNo))
            {
                return payment.ChequeNo.Trim();
            }
            return null;
        }

        /// <summary>
        /// Supplies Date as this payload's transaction date, which is null only when the payload is
        /// null.
        /// </summary>
        protected override DateTime? GetTransactionDate(Receipt transaction)
        {
            return transaction?.Date;
        }
    }
}
