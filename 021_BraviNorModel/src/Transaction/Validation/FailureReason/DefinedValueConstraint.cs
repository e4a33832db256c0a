/*
 * Failure record for a field whose value is outside a fixed list of allowed strings. The list is
 * kept so a caller can show the permitted choices.
 */
using System;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction.Validation.FailureReason
{
	[Serializable]
    public class DefinedValueConstraint : FailureReasonBase
    {
		private const string _InvalidValueReason = "Value is not present among the allowable values defined for this field";

		public DefinedValueConstraint( TransactionFieldName boundField, IEnumerable<string> definedValues )
			: base( boundField, _InvalidValueReason )
		{ 
			// The sequence is held as passed, so a lazily evaluated query runs again each time it
			// is enumerated.
			DefinedValues = definedValues;
		}

		public IEnumerable<string> DefinedValues { get; private set; }
    }
}
