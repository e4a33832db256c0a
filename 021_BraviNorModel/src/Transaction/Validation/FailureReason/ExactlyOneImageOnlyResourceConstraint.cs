/*
 * Failure record for an image-only transaction that is not tied to exactly one of customer,
 * supplier or bank account.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
	public class ExactlyOneImageOnlyResourceConstraint : FailureReasonBase
	{
		private const string _Reason = "Image only transaction must have either a Customer, Supplier OR BankAccount";

		public ExactlyOneImageOnlyResourceConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
	}
}
