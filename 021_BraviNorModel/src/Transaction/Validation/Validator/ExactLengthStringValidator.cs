/*
 * Adds an exact-length rule on top of StringValidator: a visible, non-blank value must have
 * exactly the field's maximum length. The base checks always run. Any base failures are merged
 * after the length failure, so one result reports both.
 */
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction.Validation.Validator
{
  public class ExactLengthStringValidator : StringValidator
	{
    public ExactLengthStringValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema, SchemaMetadata globalSchema = null)
			: base(boundField, captureSchema, globalSchema)
		{}
		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var baseResult = base.PerformValidation(transaction);
			var boundFieldValue = GetBoundFieldValue<string, TTransaction>(transaction);
			var maxLength = GetMaxFieldLength(transaction);
			// Hidden fields, blank values and a maximum length of 0 or less skip the rule; with a
			// maximum of 3, "ABC" passes while "AB" and "ABCD" fail.
			if (IsVisibleField && maxLength > 0 && !string.IsNullOrWhiteSpace(boundFieldValue) && boundFieldValue.Length != maxLength)
			{
				// The exact-length reason is listed first, followed by the base failures.
				var failureReasons = new List<IFailureReason>()
				{
					new ExactLengthConstraint(this.BoundFieldName, maxLength)
				};
				if (!baseResult.IsValid)
				{
					failureReasons.AddRange(baseResult.FailureReasons);
				}
				return ValidationResult.CreateFailure(failureReasons);
			}
			return baseResult;
		}
	}
}
