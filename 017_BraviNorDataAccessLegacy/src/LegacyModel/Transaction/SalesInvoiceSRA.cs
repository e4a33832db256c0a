/*
 * A legacy sales invoice payload that can also hold its receipt details. SalesInvoiceTranslator
 * reads Paid to decide whether DatePaid, PayRef and BankAccount are carried over.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class SalesInvoiceSRA : _TransactionBase, IBankLinkedPayload
    {
        public SalesInvoiceSRA()
        {
            TransactionType = TransactionType.SIR;
            // All three dates default to the ticks of local midnight today with Kind Utc.
            InvoiceDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DueDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DatePaid = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            // ChequeNo starts empty rather than null, and the translator maps an empty or
            // whitespace value back to null.
            ChequeNo = string.Empty;
        }

        public ContractBase Customer { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DueDate { get; set; }

        public string ExRef { get; set; }

        public ContractBase Nominal { get; set; }

        public bool Paid { get; set; }

        public DateTime DatePaid { get; set; }

        public ContractBase BankAccount { get; set; }

        public string PayRef { get; set; }

        public string ChequeNo { get; set; }
    }
}
