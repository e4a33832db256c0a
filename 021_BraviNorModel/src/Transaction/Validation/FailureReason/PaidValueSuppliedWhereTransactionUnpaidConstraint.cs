/*
 * Failure record for a payment-related field that has a value although the transaction is marked
 * unpaid.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
	public class PaidValueSuppliedWhereTransactionUnpaidConstraint : FailureReasonBase
	{
		private const string _Reason = "Field value should NOT be supplied where transaction is not paid";
	
		public PaidValueSuppliedWhereTransactionUnpaidConstraint( TransactionFieldName boundField )
			: base( boundField, _Reason )
		{ }
	}
}
