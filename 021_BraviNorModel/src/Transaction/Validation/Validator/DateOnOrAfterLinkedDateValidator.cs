using System;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// A date field that may not fall on a day before another date field (e.g. a due date before
	/// the invoice date). When the linked date is empty there is nothing to compare.
	/// </summary>
	public class DateOnOrAfterLinkedDateValidator : NullableDateValidator
	{
		private readonly TransactionFieldName _linkedField;

		public DateOnOrAfterLinkedDateValidator(TransactionFieldName boundField, TransactionFieldName linkedField, RegionalSchema.TransactionField captureSchema)
			: base(boundField, captureSchema, null)
		{
			_linkedField = linkedField;
		}

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var baseResult = base.PerformValidation(transaction);
			if (!baseResult.IsValid)
				return baseResult;

			var value = GetBoundFieldValue<DateTime?, TTransaction>(transaction);
			var linkedValue = GetFieldValue<DateTime?, TTransaction>(transaction, _linkedField);

			// Days are compared, so any time on the linked day itself passes.
			if (value.HasValue && linkedValue.HasValue && value.Value.Date < linkedValue.Value.Date)
				return ValidationResult.CreateFailure(new DateOnOrAfterLinkedDateConstraint(BoundFieldName, _linkedField));

			return ValidationResult.Success;
		}
	}
}
