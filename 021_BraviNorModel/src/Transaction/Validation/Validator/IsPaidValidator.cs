using BraviNor.Model.Schema;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks the paid flag: where the region hides it, it stays unset; where it is required, it is
	/// set (false counts as set).
	/// </summary>
	public class IsPaidValidator : FieldValidatorBase
	{
		public IsPaidValidator(RegionalSchema.TransactionField captureSchema)
			: base(TransactionFieldName.Paid, captureSchema)
		{ }

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			return ValidatePresence(transaction) ?? ValidationResult.Success;
		}
	}
}
