/*
 * Translates a legacy SalesInvoiceSRA activity into a CustomerInvoiceTransaction. The constructor
 * arguments come from inherited helpers given the whole ActivityItem, and the invoice fields come
 * from helpers given the Payload. Payment details depend on IsPaid: DatePaid, PayRef and
 * BankAccount are copied only when Paid is true, even though the legacy payload always holds a
 * DatePaid. Each call generates a fresh Guid as the transaction id.
 */
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;
using System;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class SalesInvoiceTranslator : BaseLedgerTransactionTranslator<CustomerInvoiceTransaction, SalesInvoiceSRA>
    {
        /// <summary>
        /// Uses the payload's Nominal as the Account and its Customer as the customer. BankAccount
        /// goes through ResolveBankAccount here, so it is dropped for unpaid invoices.
        /// </summary>
        protected override CustomerInvoiceTransaction PerformActivityItemTranslation(ActivityItem<SalesInvoiceSRA> activityItem)
        {
            return new CustomerInvoiceTransaction(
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
                ChequeNo = ResolveChequeNumber(activityItem?.Payload),
                Customer = ResolveCodedResource<Customer>(activityItem?.Payload?.Customer),
                Date = ResolveTransactionDate(activityItem?.Payload),
                Department = ResolveCodedResource<Division>(activityItem?.Payload?.Department),
                Details = ResolveDetails(activityItem?.Payload),
                DueDate = ResolveDueDate(activityItem?.Payload),
                Net = ResolveNet(activityItem?.Payload),
                Prefix = ResolvePrefix(activityItem?.Payload),
                Project = ResolveCodedResource<Project>(activityItem?.Payload?.Project),
                Ref = ResolveReference(activityItem?.Payload),
                TaxCode = ResolveTaxCodeResource(activityItem?.Payload?.TaxCode),
                TaxAmounts = ResolveTaxAmounts(activityItem?.Payload),
                IsPaid = IsPaid(activityItem?.Payload),
                DatePaid = ResolveDatePaid(activityItem?.Payload),
                BankAccount = ResolveBankAccount(activityItem?.Payload),
                PayRef = ResolvePayRef(activityItem?.Payload)
            };
        }

        /// <summary>
        /// For this type the invoice date, not the due date or the paid date, is the transaction
        /// date.
        /// </summary>
        protected override DateTime? GetTransactionDate(SalesInvoiceSRA transaction)
        {
            return transaction?.InvoiceDate;
        }

        /// <summary>
        /// An empty or whitespace-only cheque number becomes null, and any other value is trimmed.
        /// </summary>
        protected string ResolveChequeNumber(SalesInvoiceSRA invoice)
        {
            if (!string.IsNullOrWhiteSpace(invoice?.ChequeNo))
            {
                return invoice.ChequeNo.Trim();
            }
            return null;
        }

        protected DateTime? ResolveDueDate(SalesInvoiceSRA transaction)
        {
            return MarshallDateToUtc(transaction.DueDate);
        }

        /// <summary>
        /// A null payload counts as unpaid, which also guarantees the payload is non-null in every
        /// branch guarded by this check.
        /// </summary>
        protected bool IsPaid(SalesInvoiceSRA transaction)
        {
            return transaction?.Paid ?? false;
        }

        /// <summary>
        /// For example, Paid false with DatePaid set to today yields null, while Paid true passes
        /// DatePaid through MarshallDateToUtc.
        /// </summary>
        protected DateTime? ResolveDatePaid(SalesInvoiceSRA transaction)
        {
            return IsPaid(transaction)
                ? MarshallDateToUtc(transaction.DatePaid)
                : (DateTime?)null;
        }

        /// <summary>
        /// Needs both Paid and a non-blank PayRef: Paid true with " R12 " gives "R12", and Paid
        /// true with "  " gives null.
        /// </summary>
        protected string ResolvePayRef(SalesInvoiceSRA transaction)
        {
            return IsPaid(transaction) && !string.IsNullOrWhiteSpace(transaction?.PayRef)
                ? transaction.PayRef.Trim()
                : null;
        }

        protected BankAccount ResolveBankAccount(SalesInvoiceSRA transaction)
        {
            return IsPaid(transaction)
                ? ResolveBankAccountResource(transaction?.BankAccount)
                : null;
        }
    }
}
