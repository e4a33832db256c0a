/*
 * Failure record that TaxAmountValidator returns when a visible VAT field has a main tax code but
 * no tax amounts.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountMustBeSuppliedWhenTaxCodeSetConstraint : FailureReasonBase
    {
		private const string _Reason = "Where tax code is set, a tax amount must be supplied";

		public TaxAmountMustBeSuppliedWhenTaxCodeSetConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
