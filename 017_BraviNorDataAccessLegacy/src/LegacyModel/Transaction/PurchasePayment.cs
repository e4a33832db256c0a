/*
 * A legacy supplier payment payload whose TransactionType is chosen at construction, with bank
 * account, dates and cheque number.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class PurchasePayment : _TransactionBase, IBankLinkedPayload
    {
        DateTime _date;
        DateTime _dueDate;

        /// <summary>
        /// With no argument the type is PurchasePaymentOnAccount. The other constructor accepts any
        /// TransactionType, for example PurchasePayment.
        /// </summary>
        public PurchasePayment() : this(TransactionType.PurchasePaymentOnAccount) { }

        public PurchasePayment(TransactionType transactionType)
        {
            TransactionType = transactionType;
            // Both dates start at local midnight today with Kind set to Utc.
            Date = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DueDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
        }

        public ContractBase Supplier { get; set; }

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
