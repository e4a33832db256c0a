using System;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks a date field: a hidden field has no date, a required one has one, and a supplied date
	/// is UTC.
	/// </summary>
	public class NullableDateValidator : FieldValidatorBase
	{
		public NullableDateValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema, SchemaMetadata globalSchema)
			: base(boundField, captureSchema, globalSchema)
		{ }

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var presenceResult = ValidatePresence(transaction);
			if (presenceResult != null)
				return presenceResult;

			var value = GetBoundFieldValue<DateTime?, TTransaction>(transaction);
			if (value.Value.Kind != DateTimeKind.Utc)
				return ValidationResult.CreateFailure(new UtcDateConstraint(BoundFieldName));

			return ValidationResult.Success;
		}
	}
}
