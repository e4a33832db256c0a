using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks a text field: hidden fields stay empty, required ones are filled, and a supplied value
	/// keeps within the maximum length, matches the global pattern and is one of the global possible
	/// values. Every failing rule is reported.
	/// </summary>
	public class StringValidator : FieldValidatorBase
	{
		public StringValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema, SchemaMetadata globalSchema = null)
			: base(boundField, captureSchema, globalSchema)
		{ }

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var presenceResult = ValidatePresence(transaction);
			if (presenceResult != null)
				return presenceResult;

			var value = GetBoundFieldValue<string, TTransaction>(transaction);
			var failureReasons = new List<IFailureReason>();

			var maxLength = GetMaxFieldLength(transaction);
			if (maxLength > 0 && value.Length > maxLength)
				failureReasons.Add(new MaxLengthConstraint(BoundFieldName, maxLength));

			var pattern = GlobalSchema?.Pattern;
			if (!string.IsNullOrWhiteSpace(pattern) && !ValueMatchesPattern(value, pattern))
				failureReasons.Add(new PatternMatchConstraint(BoundFieldName, pattern));

			var possibleValues = GlobalSchema?.PossibleValues;
			if ((possibleValues?.Any() ?? false) && !possibleValues.Contains(value))
				failureReasons.Add(new DefinedValueConstraint(BoundFieldName, possibleValues));

			return failureReasons.Any() ? ValidationResult.CreateFailure(failureReasons) : ValidationResult.Success;
		}
	}
}
