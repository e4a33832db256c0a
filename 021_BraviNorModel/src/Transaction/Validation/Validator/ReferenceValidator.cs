using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Schema;

namespace BraviNor.Model.Transaction.Validation.Validator
{
	/// <summary>
	/// Checks the reference as a string field under the ledger's global reference rules. The global
	/// maximum length holds for the whole reference the ledger receives: the prefix, the schema
	/// delimiter and the reference, so a shown prefix shortens the room left for the reference.
	/// </summary>
	public class ReferenceValidator : StringValidator
	{
		private readonly RegionalSchema.TransactionField _prefixSchema;

		public ReferenceValidator(TransactionFieldName boundField, RegionalSchema.TransactionField captureSchema, SchemaMetadata globalReferenceSchema, RegionalSchema.TransactionField prefixSchema)
			: base(boundField, captureSchema, globalReferenceSchema)
		{
			_prefixSchema = prefixSchema;
		}

		/// <summary>
		/// E.g. a global length of 10 with prefix "INV" and delimiter "-" leaves 6 for the reference.
		/// A capture length still applies where it is smaller.
		/// </summary>
		protected override int GetMaxFieldLength(TransactionBase transaction)
		{
			var globalLength = GlobalSchema?.MaxLength ?? 0;
			var prefix = GetFieldValue<string, TransactionBase>(transaction, TransactionFieldName.Prefix);

			if (globalLength > 0 && (_prefixSchema?.Visible ?? false) && !string.IsNullOrWhiteSpace(prefix))
			{
				// At least one character stays allowed, since 0 would mean no limit at all.
				globalLength = System.Math.Max(1, globalLength - prefix.Length - (transaction.Schema.ComponentReferenceDelimiter?.Length ?? 0));
			}

			return ShorterLength(CaptureSchema?.MaxLength ?? 0, globalLength);
		}
	}
}
