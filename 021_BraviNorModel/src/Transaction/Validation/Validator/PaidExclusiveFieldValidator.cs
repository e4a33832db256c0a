using System;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Wraps the validator of a field that belongs to the payment (date paid, pay ref, bank...).
	/// When the transaction is paid, the inner validator decides; otherwise the field must be empty.
	/// </summary>
	public class PaidExclusiveFieldValidator : ValidatorBase, IFieldValidator
	{
		private readonly FieldValidatorBase _innerValidator;

		public PaidExclusiveFieldValidator(FieldValidatorBase innerValidator)
		{
			_innerValidator = innerValidator ?? throw new ArgumentNullException(nameof(innerValidator));
		}

		public TransactionFieldName BoundFieldName => _innerValidator.BoundFieldName;

		public override bool IsBoundToField(TransactionFieldName fieldName)
		{
			return _innerValidator.IsBoundToField(fieldName);
		}

		/// <summary>
		/// An unset paid flag counts as unpaid.
		/// </summary>
		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var isPaid = GetFieldValue<bool?, TTransaction>(transaction, TransactionFieldName.Paid) ?? false;
			if (isPaid)
				return _innerValidator.Validate(transaction);

			if (_innerValidator.DoesFieldHaveValue(transaction))
				return ValidationResult.CreateFailure(new PaidValueSuppliedWhereTransactionUnpaidConstraint(BoundFieldName));

			return ValidationResult.Success;
		}
	}
}
