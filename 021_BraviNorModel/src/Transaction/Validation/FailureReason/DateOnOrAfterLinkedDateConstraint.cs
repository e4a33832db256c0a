/*
 * Failure record for a date field whose value falls before the date field it is linked to. It
 * keeps both field names so a caller can report the pair.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class DateOnOrAfterLinkedDateConstraint : FailureReasonBase
    {
		private const string _Reason = "Date value was NOT on or after the associated linked date";

		public DateOnOrAfterLinkedDateConstraint( TransactionFieldName boundField, TransactionFieldName linkedDate )
			: base( boundField, _Reason )
		{
			LinkedDate = linkedDate;
		}

		public TransactionFieldName LinkedDate { get; private set; }
    }
}
