using System;

namespace BraviNor.Model.Transaction.Validation
{
	/// <summary>
	/// Marks the transaction property that holds the value of one schema field. Validators find the
	/// property by this attribute, so each field may be mapped by one property only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class MappedSchemaFieldAttribute : Attribute
	{
		public MappedSchemaFieldAttribute(TransactionFieldName fieldName)
		{
			FieldName = fieldName;
		}

		public TransactionFieldName FieldName { get; private set; }
	}
}
