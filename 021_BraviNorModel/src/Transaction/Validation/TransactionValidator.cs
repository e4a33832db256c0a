using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Transaction.Validation.FailureReason;
using BraviNor.Model.Transaction.Validation.Validator;

namespace BraviNor.Model.Transaction.Validation
{
	/// <summary>
	/// Runs every validator of one transaction and gathers their failure reasons, in validator
	/// order, into one result.
	/// </summary>
	public class TransactionValidator
	{
		private readonly TransactionBase _transaction;
		private readonly IEnumerable<IValidator> _validators;

		public TransactionValidator(TransactionBase transaction, IEnumerable<IValidator> validators)
		{
			_transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
			_validators = validators?.ToList() ?? throw new ArgumentNullException(nameof(validators));
		}

		/// <summary>
		/// Every validator runs, so one call reports every failing field at once.
		/// </summary>
		public IValidationResult Validate()
		{
			var failureReasons = new List<IFailureReason>();

			foreach (var validator in _validators)
			{
				var result = validator.Validate(_transaction);
				if (!result.IsValid)
					failureReasons.AddRange(result.FailureReasons);
			}

			return failureReasons.Any() ? ValidationResult.CreateFailure(failureReasons) : ValidationResult.Success;
		}
	}
}
