/*
 * A legacy purchase invoice payload that can also record its payment through Paid, DatePaid,
 * PayRef, bank account and cheque number. Its constructor sets TransactionType to PIP.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class PurchaseInvoicePPA : _TransactionBase, IBankLinkedPayload
    {
        public PurchaseInvoicePPA()
        {
            TransactionType = TransactionType.PIP;
            // All three dates default to local midnight today tagged as Utc, and DatePaid gets a
            // value even when Paid stays false.
            InvoiceDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DueDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DatePaid = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
        }

        public ContractBase Supplier { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DueDate { get; set; }

        public string ExRef { get; set; }

        public ContractBase Nominal { get; set; }

        public ContractBase CostCode { get; set; }

        public bool Paid { get; set; }

        public DateTime DatePaid { get; set; }

        public ContractBase BankAccount { get; set; }

        public string PayRef { get; set; }

        public string ChequeNo { get; set; }
    }
}
