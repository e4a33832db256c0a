/*
 * A legacy bank receipt payload with bank account, nominal, reference and cheque number, and its
 * constructor fixes TransactionType to BankReceipt. ReceiptTranslator maps it to an
 * IncomeTransaction.
 */
using BraviNor.DataAccess.Legacy.Transaction.Interfaces;
using System;

namespace BraviNor.DataAccess.Legacy.LegacyModel.Transaction
{
    public class Receipt : _TransactionBase, IBankLinkedPayload
    {
        DateTime _date;
        DateTime _dueDate;

        public Receipt()
        {
            TransactionType = TransactionType.BankReceipt;
            // Both dates default to the ticks of local midnight today with Kind Utc, not a
            // converted UTC time.
            Date = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
            DueDate = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
        }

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

        public string ChequeNo { get; set; }
    }
}
