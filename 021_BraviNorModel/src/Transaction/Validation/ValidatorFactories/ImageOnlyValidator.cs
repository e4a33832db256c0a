using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;
using BraviNor.Model.Transaction.Validation.Validator;

namespace BraviNor.Model.Transaction.Validation.ValidatorFactories
{
	/// <summary>
	/// An image-only transaction is filed against exactly one of customer, supplier or bank
	/// account. Only the fields the region shows take part; each of them gets the failure, so every
	/// choice is marked.
	/// </summary>
	public class ImageOnlyValidator : ValidatorBase
	{
		private readonly IEnumerable<RegionalSchema.TransactionField> _resourceFields;

		public ImageOnlyValidator(RegionalSchema.TransactionField customerSchema, RegionalSchema.TransactionField supplierSchema, RegionalSchema.TransactionField bankAccountSchema)
		{
			_resourceFields = new[] { customerSchema, supplierSchema, bankAccountSchema }
				.Where(field => field?.Visible ?? false)
				.ToList();
		}

		public override bool IsBoundToField(TransactionFieldName fieldName)
		{
			return fieldName == TransactionFieldName.Customer || fieldName == TransactionFieldName.Supplier || fieldName == TransactionFieldName.BankAccount;
		}

		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			if (!_resourceFields.Any())
				return ValidationResult.Success;

			var selectedCount = _resourceFields.Count(field => GetFieldValue<object, TTransaction>(transaction, field.Name) != null);
			if (selectedCount == 1)
				return ValidationResult.Success;

			return ValidationResult.CreateFailure(_resourceFields.Select(field => new ExactlyOneImageOnlyResourceConstraint(field.Name)).ToList<IFailureReason>());
		}
	}
}
