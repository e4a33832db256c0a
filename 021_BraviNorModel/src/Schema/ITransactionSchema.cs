/*
 * Describes the field metadata of a transaction: one IFieldMetadata property per field, a lookup
 * by TransactionFieldName, and the delimiter for splitting component references. The properties
 * cover the TransactionFieldName members except Company and TransactionType.
 */
using static BraviNor.Model.Schema.RegionalSchema;
using BraviNor.Model.Transaction;

namespace BraviNor.Model.Schema
{
    public interface ITransactionSchema
    {
        string ComponentReferenceDelimiter { get; }
        IFieldMetadata Account { get; }
        IFieldMetadata BankAccount { get; }
        IFieldMetadata ChequeNo { get; }
        IFieldMetadata Customer { get; }
        IFieldMetadata Date { get; }
        IFieldMetadata DatePaid { get; }
        IFieldMetadata Department { get; }
        IFieldMetadata Details { get; }
        IFieldMetadata DueDate { get; }        
        IFieldMetadata Net { get; }
        IFieldMetadata PayRef { get; }
        IFieldMetadata Paid { get; }        
        IFieldMetadata Prefix { get; }
        IFieldMetadata Project { get; }
        IFieldMetadata Ref { get; }
        IFieldMetadata Supplier { get; }
        IFieldMetadata TaxCode { get; }
        IFieldMetadata TaxCodeAdd1 { get; }
        IFieldMetadata TaxCodeAdd2 { get; }
        IFieldMetadata TaxCodeAdd3 { get; }
        IFieldMetadata TaxCodeAdd4 { get; }
        IFieldMetadata VAT { get; }

        /// <summary>
        /// Looks up by enum value for callers that hold a field name rather than a property.
        /// </summary>
        IFieldMetadata GetMetadataByName(TransactionFieldName name);
    }
}
