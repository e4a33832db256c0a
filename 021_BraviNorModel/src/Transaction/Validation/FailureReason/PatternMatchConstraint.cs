/*
 * Failure record for a value that does not match a schema pattern. It keeps the pattern string so
 * the rule can be shown to a caller.
 */
using System;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class PatternMatchConstraint : FailureReasonBase
    {
		private const string _PatternMatchReason = "Value violates a schema pattern constraint";

		public PatternMatchConstraint( TransactionFieldName boundField, string pattern )
			: base( boundField, _PatternMatchReason )
		{
			Pattern = pattern;
		}

		public string Pattern { get; private set; }
    }
}
