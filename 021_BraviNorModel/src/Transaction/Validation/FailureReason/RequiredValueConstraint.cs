/*
 * Failure record for a required field that has no value. It carries only the field name and a
 * fixed message.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class RequiredValueConstraint : FailureReasonBase
    {
		private const string _FieldRequiredReason = "No value supplied for required field";

		public RequiredValueConstraint( TransactionFieldName boundField )
			: base( boundField, _FieldRequiredReason )
		{ }
    }
}
