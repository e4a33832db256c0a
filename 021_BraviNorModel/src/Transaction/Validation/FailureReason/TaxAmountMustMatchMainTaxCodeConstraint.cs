/*
 * Failure record for a single tax amount whose code neither equals the main tax code nor has it as
 * parent.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountMustMatchMainTaxCodeConstraint : FailureReasonBase
    {
		private const string _Reason = "Tax code associated with tax amount MUST match transaction tax code";

		public TaxAmountMustMatchMainTaxCodeConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
