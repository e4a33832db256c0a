using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation
{
	/// <summary>
	/// The outcome of a validation: valid exactly when it carries no failure reason.
	/// </summary>
	public class ValidationResult : IValidationResult
	{
		/// <summary>
		/// One shared instance; it holds no reasons and cannot be changed.
		/// </summary>
		public static readonly ValidationResult Success = new ValidationResult(new List<IFailureReason>().AsReadOnly());

		private ValidationResult(IEnumerable<IFailureReason> failureReasons)
		{
			FailureReasons = failureReasons;
		}

		public bool IsValid => !FailureReasons.Any();

		public IEnumerable<IFailureReason> FailureReasons { get; private set; }

		public static ValidationResult CreateFailure(IFailureReason failureReason)
		{
			if (failureReason == null)
				throw new ArgumentNullException(nameof(failureReason));

			return CreateFailure(new[] { failureReason });
		}

		/// <summary>
		/// A failure must name at least one reason, so a null or empty list throws. The reasons
		/// are copied in the given order.
		/// </summary>
		public static ValidationResult CreateFailure(IEnumerable<IFailureReason> failureReasons)
		{
			var reasons = failureReasons?.ToList();
			if (reasons == null || !reasons.Any())
				throw new ArgumentException("A failure needs at least one reason", nameof(failureReasons));

			return new ValidationResult(reasons.AsReadOnly());
		}
	}
}
