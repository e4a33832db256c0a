/*
 * Failure record for a value that is longer than allowed. It carries the maximum length so a
 * caller can report the limit.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class MaxLengthConstraint : FailureReasonBase
    {
		private const string _MaxLengthExceededReason = "Max field length exceeded";

		public MaxLengthConstraint( TransactionFieldName boundField, int maxLength )
			: base( boundField, _MaxLengthExceededReason )
		{
			MaxLength = maxLength;
		}

		public int MaxLength { get; private set; }
    }
}
