/*
 * Base for every failure record. It pairs the failing field with a non-blank message, and ToString
 * joins the field name and the concrete failure type's full name.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public abstract class FailureReasonBase : IFailureReason
    {
		protected FailureReasonBase( TransactionFieldName boundField, string reason )
		{
			BoundField = boundField;

			// Null, empty or all-whitespace reasons are rejected before the reason is stored.
			if ( String.IsNullOrWhiteSpace( reason ) )
				throw new ArgumentNullException( "reason" );

			Reason = reason;
		}

		public TransactionFieldName BoundField { get; private set; }
		public string Reason { get; private set; }

		public override string ToString()
		{
			return string.Format( "{0}: {1}", this.BoundField, this.GetType().FullName );
		}
    }
}
