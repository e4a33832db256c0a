/*
 * A legacy bank payment payload with supplier, bank account, nominal and cost code references. Its
 * constructor sets TransactionType to BankPayment and sets both dates to today.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class Payment : _TransactionBase, IBankLinkedPayload
    {
        DateTime _date;
        DateTime _dueDate;

        public Payment()
        {
            TransactionType = TransactionType.BankPayment;
            // Uses the ticks of local midnight today but marks Kind as Utc, so no time-zone shift
            // is applied. A payload whose dates are never assigned keeps that value.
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

        public string ExRef { get; set; }

        public ContractBase Nominal { get; set; }

        public ContractBase CostCode { get; set; }

        public string ChequeNo { get; set; }
    }
}
