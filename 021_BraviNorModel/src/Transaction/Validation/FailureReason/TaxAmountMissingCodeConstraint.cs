/*
 * Failure record that TaxAmountValidator returns when a tax amount, or a null entry, has no code.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountMissingCodeConstraint : FailureReasonBase
    {
		private const string _Reason = "All tax amounts must have a valid tax code";

		public TaxAmountMissingCodeConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
