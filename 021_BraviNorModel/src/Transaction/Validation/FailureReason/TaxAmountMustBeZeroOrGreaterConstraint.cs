/*
 * Failure record that TaxAmountValidator returns for a tax amount that is negative or NaN.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountMustBeZeroOrGreaterConstraint : FailureReasonBase
    {
		private const string _Reason = "Tax amount must be zero or greater";

		public TaxAmountMustBeZeroOrGreaterConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
