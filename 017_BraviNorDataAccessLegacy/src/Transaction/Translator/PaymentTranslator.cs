/*
 * Maps a legacy Payment activity item into an ExpenseTransaction: the envelope comes from the
 * BaseTranslator resolvers, the ledger fields from the BaseLedgerTransactionTranslator helpers,
 * and the payment's Date serves as the transaction date through GetTransactionDate.
 */
using System;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class PaymentTranslator : BaseLedgerTransactionTranslator<ExpenseTransaction, LegacyModel.Transaction.Payment>

    {
        /// <summary>
        /// A new GUID becomes the id on each call while the trimmed activity ID becomes the
        /// correlation id, so repeated translations of one activity share a correlation id but not
        /// an id.
        /// </summary>
        protected override ExpenseTransaction PerformActivityItemTranslation(ActivityItem<LegacyModel.Transaction.Payment> activityItem)
        {
            // construct base transaction
            var result =
                new ExpenseTransaction(id: Guid.NewGuid().ToString(),
                    correlationId: ResolveCorrellationId(activityItem),
                    created: ResolveCreatedDate(activityItem),
                    state: ResolveTransactionState(activityItem),
                    groupIdentifier: ResolveGroupIdentifier(activityItem),
                    imageFileName: ResolveImageFileName(activityItem),
                    posted: ResolvePostedDate(activityItem),
                    messages: ResolveErrorMessages(activityItem));

            // assign of resources and properties
            result.Account = ResolveCodedResource<Account>(activityItem?.Payload?.Nominal);
            result.BankAccount = ResolveBankAccountResource(activityItem?.Payload?.BankAccount);
            result.ChequeNo = ResolveChequeNumber(activityItem?.Payload);
            // A missing payment Date becomes DateTime.MinValue at midnight instead of null.
            result.Date = ResolveTransactionDate(activityItem?.Payload);
            result.Department = ResolveCodedResource<Division>(activityItem?.Payload?.Department);
            result.Details = ResolveDetails(activityItem?.Payload);
            result.Net = ResolveNet(activityItem?.Payload);
            result.Prefix = ResolvePrefix(activityItem?.Payload);
            result.Project = ResolveCodedResource<Project>(activityItem?.Payload?.Project);
            result.Ref = ResolveReference(activityItem?.Payload);
            result.Supplier = ResolveCodedResource<Supplier>(activityItem?.Payload?.Supplier);
            // TaxCode and TaxAmounts are resolved separately from the same primary code, so when
            // it is missing both stay null.
            result.TaxCode = ResolveTaxCodeResource(activityItem?.Payload?.TaxCode);
            result.TaxAmounts = ResolveTaxAmounts(activityItem?.Payload);

            // return the mapped transaction
            return result;
        }

        /// <summary>
        /// Trimmed cheque number, or null when the payment or its value is null or blank.
        /// </summary>
        protected string ResolveChequeNumber(LegacyModel.Transaction.Payment payment)
        {
            if (!String.IsNullOrWhiteSpace(payment?.ChequeNo))
            {
                return payment.ChequeNo.Trim();
            }

            return null;
        }

        /// <summary>
        /// Supplies the payment's Date to ResolveTransactionDate; a null payment gives null.
        /// </summary>
        protected override DateTime? GetTransactionDate(Payment transaction)
        {
            return transaction?.Date;
        }
    }
}
