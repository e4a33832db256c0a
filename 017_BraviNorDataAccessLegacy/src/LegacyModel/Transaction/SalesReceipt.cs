/*
 * A legacy customer receipt payload whose TransactionType is chosen at construction.
 * SalesReceiptTranslator maps it to a CustomerReceiptTransaction.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class SalesReceipt : _TransactionBase, IBankLinkedPayload
    {
        DateTime _date;
        DateTime _dueDate;

        /// <summary>
        /// Defaults to SalesReceiptOnAccount; the other overload takes any TransactionType, such as
        /// SalesReceipt.
        /// </summary>
        public SalesReceipt() : this(TransactionType.SalesReceiptOnAccount) { }

        public SalesReceipt(TransactionType transactionType)
        {
            TransactionType = transactionType;
            // The dates start at local midnight today marked Utc, and ChequeNo starts empty, which
            // the translator turns into null.
            Date = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DueDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            ChequeNo = string.Empty;
        }

        public ContractBase Customer { get; set; }

        public ContractBase BankAccount { get; set; }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; }
        }

        public string ChequeNo { get; set; }
    }
}
