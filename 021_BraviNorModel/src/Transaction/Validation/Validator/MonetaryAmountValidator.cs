using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks an amount field: a hidden field has no amount, a required one has one, and a supplied
	/// amount is zero or more (NaN fails too).
	/// </summary>
	public class MonetaryAmountValidator : FieldValidatorBase
	{
		public MonetaryAmountValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema)
			: base(boundField, captureSchema)
		{ }

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var presenceResult = ValidatePresence(transaction);
			if (presenceResult != null)
				return presenceResult;

			var value = GetBoundFieldValue<float?, TTransaction>(transaction).Value;
			if (value < 0 || float.IsNaN(value))
				return ValidationResult.CreateFailure(new MonetaryAmountMustBePositiveConstraint(BoundFieldName));

			return ValidationResult.Success;
		}
	}
}
