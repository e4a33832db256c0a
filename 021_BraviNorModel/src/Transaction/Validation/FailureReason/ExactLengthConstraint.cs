/*
 * Failure record for a supplied value of the wrong length. It carries the exact length required so
 * a caller can state it.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class ExactLengthConstraint : FailureReasonBase
    {
		private const string _Reason = "Where supplied, field MUST be an exact length";

		public ExactLengthConstraint( TransactionFieldName boundField, int exactLength )
			: base( boundField, _Reason )
		{
			ExactLength = exactLength;
		}

		public int ExactLength { get; private set; }
    }
}
