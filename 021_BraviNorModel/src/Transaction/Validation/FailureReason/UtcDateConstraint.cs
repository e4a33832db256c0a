/*
 * Failure record for a date value that does not meet the required UTC form.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class UtcDateConstraint : FailureReasonBase
    {
		private const string _Reason = "Date value MUST be Utc";

		public UtcDateConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
