/*
 * Failure record for a field that has a value although the schema hides it. TaxAmountValidator
 * returns it when the VAT field is not visible but tax amounts exist.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class ValueSuppliedForNonSupportedFieldConstraint : FailureReasonBase
    {
		private const string _ValueSuppliedForNonSupportedFieldReason = "Field is NOT supported/visible for this transaction type/region but a value was supplied";

		public ValueSuppliedForNonSupportedFieldConstraint( TransactionFieldName boundField )
			: base( boundField, _ValueSuppliedForNonSupportedFieldReason )
		{ }
    }
}
