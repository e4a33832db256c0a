/*
 * Maps a PurchaseInvoicePPA activity item into a SupplierInvoiceTransaction, using InvoiceDate as
 * the transaction date. It adds the due date and payment details to the shared ledger fields. The
 * Paid flag, read through IsPaid, gates the payment details: DatePaid, BankAccount and PayRef are
 * set only when it is true and stay null otherwise. A new GUID id is assigned on each call, while
 * the correlation id comes from the activity ID.
 */
using System;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class PurchaseInvoiceTranslator : BaseLedgerTransactionTranslator<SupplierInvoiceTransaction, PurchaseInvoicePPA>
    {
        protected override SupplierInvoiceTransaction PerformActivityItemTranslation(ActivityItem<PurchaseInvoicePPA> activityItem)
        {
            // construct base transaction
            var result =
                new SupplierInvoiceTransaction(id: Guid.NewGuid().ToString(),
                    correlationId: ResolveCorrellationId(activityItem),
                    created: ResolveCreatedDate(activityItem),
                    state: ResolveTransactionState(activityItem),
                    groupIdentifier: ResolveGroupIdentifier(activityItem),
                    imageFileName: ResolveImageFileName(activityItem),
                    posted: ResolvePostedDate(activityItem),
                    messages: ResolveErrorMessages(activityItem));

            // assign of resources and properties
            result.Account = ResolveCodedResource<Account>(activityItem?.Payload?.Nominal);
            result.ChequeNo = ResolveChequeNumber(activityItem?.Payload);
            result.Date = ResolveTransactionDate(activityItem?.Payload);
            result.Department = ResolveCodedResource<Division>(activityItem?.Payload?.Department);
            result.Details = ResolveDetails(activityItem?.Payload);
            // Unlike Date and DatePaid, the due date keeps its time of day; it is only relabelled
            // as UTC.
            result.DueDate = ResolveDueDate(activityItem?.Payload);
            result.Net = ResolveNet(activityItem?.Payload);
            result.Prefix = ResolvePrefix(activityItem?.Payload);
            result.Project = ResolveCodedResource<Project>(activityItem?.Payload?.Project);
            result.Ref = ResolveReference(activityItem?.Payload);
            result.Supplier = ResolveCodedResource<Supplier>(activityItem?.Payload?.Supplier);
            result.TaxCode = ResolveTaxCodeResource(activityItem?.Payload?.TaxCode);
            result.TaxAmounts = ResolveTaxAmounts(activityItem?.Payload);
            // IsPaid is evaluated here and again inside each of the next three resolvers, which
            // all return null for an unpaid invoice.
            result.IsPaid = IsPaid(activityItem?.Payload);
            result.DatePaid = ResolveDatePaid(activityItem?.Payload); // if null, is OK
            result.BankAccount = ResolveBankAccount(activityItem?.Payload); // if null, is OK
            result.PayRef = ResolvePayRef(activityItem?.Payload); // if null, is OK

            // return the mapped transaction
            return result;
        }

        protected override DateTime? GetTransactionDate(PurchaseInvoicePPA transaction)
        {
            return transaction?.InvoiceDate;
        }

        protected string ResolveChequeNumber(LegacyModel.Transaction.PurchaseInvoicePPA transaction)
        {
            if (!String.IsNullOrWhiteSpace(transaction?.ChequeNo))
            {
                return transaction.ChequeNo.Trim();
            }

            return null;
        }

        /// <summary>
        /// Relies on the payload being non-null, which TranslateActivityItem ensures before
        /// translation starts.
        /// </summary>
        protected DateTime ResolveDueDate(PurchaseInvoicePPA transaction)
        {
            return MarshallDateToUtc(transaction.DueDate);
        }

        /// <summary>
        /// A null payload counts as unpaid.
        /// </summary>
        protected bool IsPaid(PurchaseInvoicePPA transaction)
        {
            return transaction?.Paid ?? false;
        }

        /// <summary>
        /// An unpaid invoice gives null even if DatePaid holds a value; a paid one gives DatePaid
        /// relabelled as UTC and cut to midnight.
        /// </summary>
        protected DateTime? ResolveDatePaid(PurchaseInvoicePPA transaction)
        {
            if (!IsPaid(transaction))
            {
                return null;
            }

            return MarshallDateToUtc(transaction.DatePaid).Date;
        }

        /// <summary>
        /// Needs both a paid invoice and a non-blank PayRef; the value is trimmed.
        /// </summary>
        protected string ResolvePayRef(PurchaseInvoicePPA transaction)
        {
            if (!IsPaid(transaction) || String.IsNullOrWhiteSpace(transaction?.PayRef))
            {
                return null;
            }

            return transaction.PayRef.Trim();
        }

        protected BankAccount ResolveBankAccount(PurchaseInvoicePPA transaction)
        {
            if (!IsPaid(transaction))
            {
                return null;
            }

            // The base. call binds to the inherited ResolveBankAccountResource non-virtually, so
            // an override in a subclass of this translator is not used here; unlike the payment
            // translators, the bank account is set only for paid invoices.
            return base.ResolveBankAccountResource(transaction?.BankAccount);
        }
    }
}
