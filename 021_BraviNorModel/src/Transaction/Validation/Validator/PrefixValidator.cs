/*
 * Validator for the Prefix field. It keeps the exact-length and string checks and also requires
 * each non-blank value to match a whitelist of characters. Pattern failures are reported ahead of
 * the inherited failures.
 */
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;
using System.Collections.Generic;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	public class PrefixValidator : ExactLengthStringValidator
	{
		public PrefixValidator(RegionalSchema.TransactionField captureSchema, SchemaMetadata globalSchema = null)
			: base(TransactionFieldName.Prefix, captureSchema, globalSchema)
		{ }
		/// <summary>
		/// Anchored with one-or-more, so the whole value must match; the final hyphen and the dot
		/// are literal inside the class, so "AB-1" matches and "AB/1" does not.
		/// </summary>
		private const string PatternToMatch = @"^[a-zA-Z0-9 ÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöüĘÓĄŚŁŻŹĆŃęóąśłżźćńåÅæÆøØß$€£.-]+$";
		protected override IValidationResult PerformValidation<TTransaction>(TTransaction transaction)
		{
			var baseResult = base.PerformValidation(transaction);
			var boundFieldValue = GetBoundFieldValue<string, TTransaction>(transaction);
			// Unlike the exact-length rule, this check does not depend on IsVisibleField.
			if (!string.IsNullOrWhiteSpace(boundFieldValue) && !ValueMatchesPattern(boundFieldValue, PatternToMatch))
			{
				var failureReasons = new List<IFailureReason>()
				{
					new PatternMatchConstraint(this.BoundFieldName, PatternToMatch)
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
