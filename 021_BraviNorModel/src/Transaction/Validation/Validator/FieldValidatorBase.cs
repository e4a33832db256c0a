using System.Text.RegularExpressions;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction.Validation.FailureReason;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Base for validators of one schema field. The capture schema field says whether the field is
	/// shown and required in this region; the optional global schema adds the ledger's own rules.
	/// </summary>
	public abstract class FieldValidatorBase : ValidatorBase, IFieldValidator
	{
		protected FieldValidatorBase(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema = null, SchemaMetadata globalSchema = null)
		{
			BoundFieldName = boundField;
			CaptureSchema = captureSchema;
			GlobalSchema = globalSchema;
		}

		public TransactionFieldName BoundFieldName { get; private set; }

		protected RegionalSchema.TransactionField CaptureSchema { get; private set; }

		protected SchemaMetadata GlobalSchema { get; private set; }

		/// <summary>
		/// A field the capture schema leaves out counts as hidden.
		/// </summary>
		protected bool IsVisibleField => CaptureSchema?.Visible ?? false;

		/// <summary>
		/// Only a visible field can be required, by either schema.
		/// </summary>
		protected bool IsRequiredField => IsVisibleField && (CaptureSchema.IsRequired || (GlobalSchema?.IsRequired ?? false));

		public override bool IsBoundToField(TransactionFieldName fieldName)
		{
			return fieldName == BoundFieldName;
		}

		/// <summary>
		/// Null, and blank text, count as no value; any other value counts.
		/// </summary>
		public virtual bool DoesFieldHaveValue<TTransaction>(TTransaction transaction) where TTransaction : TransactionBase
		{
			var value = GetBoundFieldValue<object, TTransaction>(transaction);
			return value is string text ? !string.IsNullOrWhiteSpace(text) : value != null;
		}

		protected TValue GetBoundFieldValue<TValue, TTransaction>(TTransaction transaction) where TTransaction : TransactionBase
		{
			return GetFieldValue<TValue, TTransaction>(transaction, BoundFieldName);
		}

		/// <summary>
		/// The smaller of the capture and global lengths where both are set (above 0); 0 means no
		/// limit.
		/// </summary>
		protected virtual int GetMaxFieldLength(TransactionBase transaction)
		{
			return ShorterLength(CaptureSchema?.MaxLength ?? 0, GlobalSchema?.MaxLength ?? 0);
		}

		protected static int ShorterLength(int captureLength, int globalLength)
		{
			if (captureLength > 0 && globalLength > 0)
				return captureLength < globalLength ? captureLength : globalLength;

			return captureLength > 0 ? captureLength : globalLength;
		}

		protected bool ValueMatchesPattern(string value, string pattern)
		{
			return Regex.IsMatch(value ?? string.Empty, pattern);
		}

		/// <summary>
		/// The checks every field shares: a hidden field must be empty, and a required one must
		/// have a value. Returns null when the field is shown and has a value, so the caller goes on
		/// to check the value itself.
		/// </summary>
		protected IValidationResult ValidatePresence<TTransaction>(TTransaction transaction) where TTransaction : TransactionBase
		{
			var hasValue = DoesFieldHaveValue(transaction);

			if (!IsVisibleField)
				return hasValue ? ValidationResult.CreateFailure(new ValueSuppliedForNonSupportedFieldConstraint(BoundFieldName)) : ValidationResult.Success;

			if (!hasValue)
				return IsRequiredField ? ValidationResult.CreateFailure(new RequiredValueConstraint(BoundFieldName)) : ValidationResult.Success;

			return null;
		}
	}
}
