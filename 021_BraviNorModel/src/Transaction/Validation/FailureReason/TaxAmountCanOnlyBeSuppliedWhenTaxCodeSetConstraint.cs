/*
 * Failure record that TaxAmountValidator returns when a ledger transaction has tax amounts but no
 * main tax code.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountCanOnlyBeSuppliedWhenTaxCodeSetConstraint : FailureReasonBase
    {
		private const string _Reason = "Where tax amounts are supplied, transaction must have a valid tax code";

		public TaxAmountCanOnlyBeSuppliedWhenTaxCodeSetConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
