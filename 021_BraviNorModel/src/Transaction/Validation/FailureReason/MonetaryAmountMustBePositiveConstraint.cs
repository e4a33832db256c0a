/*
 * Failure record for a monetary field whose amount breaks the sign rule. It carries only the field
 * name and a fixed message.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class MonetaryAmountMustBePositiveConstraint : FailureReasonBase
    {
		private const string _MonetaryAmountReason = "A monetary amount must not be negative";

		public MonetaryAmountMustBePositiveConstraint( TransactionFieldName boundField ) 
			: base( boundField, _MonetaryAmountReason )
		{ }
    }
}
