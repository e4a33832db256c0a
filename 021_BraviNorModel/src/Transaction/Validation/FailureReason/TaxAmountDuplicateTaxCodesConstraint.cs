/*
 * Failure record that TaxAmountValidator returns when two or more tax amounts share the same code
 * Id.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class TaxAmountDuplicateTaxCodesConstraint : FailureReasonBase
    {
		private const string _Reason = "Tax amounts must NOT contain duplicate tax codes";

		public TaxAmountDuplicateTaxCodesConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
    }
}
