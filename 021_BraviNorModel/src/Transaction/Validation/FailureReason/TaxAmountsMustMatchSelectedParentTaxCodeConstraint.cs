/*
 * Failure record that TaxAmountValidator returns when one of several tax amounts has a code that
 * the main tax code is not a parent of.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountsMustMatchSelectedParentTaxCodeConstraint : FailureReasonBase
    {
		private const string _Reason = "Where multiple tax amounts are supplied, ALL must match selected transaction parent tax code";

		public TaxAmountsMustMatchSelectedParentTaxCodeConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
