using BraviNor.Model.Schema;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks a field that holds a chosen resource (account, customer, tax code...): a hidden field
	/// has no selection and a required one has one.
	/// </summary>
	public class ResourceSelectionValidator : FieldValidatorBase
	{
		public ResourceSelectionValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema)
			: base(boundField, captureSchema)
		{ }

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			return ValidatePresence(transaction) ?? ValidationResult.Success;
		}
	}
}
