/*
 * Field lookup for one transaction type within a region. It takes the field rules of a
 * RegionalSchema.Transaction and an optional list of overriding fields, then answers each named
 * field request by searching the overrides first and the base fields second. Each named property
 * performs that search again on every read and returns null when neither list contains the field.
 * The component reference delimiter is stored as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.Model.Transaction;

namespace BraviNor.Model.Schema
{
    public class TransactionSchema : ITransactionSchema
    {
        /// <summary>
        /// Base field rules taken from the regional transaction entry; the constructor guarantees
        /// this is non-null.
        /// </summary>
        private readonly IEnumerable<RegionalSchema.TransactionField> _fields;
        /// <summary>
        /// Checked before the base fields; may be null, which means nothing is overridden.
        /// </summary>
        public IEnumerable<RegionalSchema.TransactionField> OverriddenFields { get; private set; }
        public string ComponentReferenceDelimiter
        {
            get;
            private set;
        }
        public TransactionType Type { get; private set; }

        /// <summary>
        /// Throws ArgumentNullException, reported against schema, both when schema is null and when
        /// its Fields is null, because the null-conditional chain yields null in either case. The
        /// delimiter is not checked.
        /// </summary>
        public TransactionSchema(string componentReferenceDelimiter,
                                            RegionalSchema.Transaction schema,
                                            IEnumerable<RegionalSchema.TransactionField> overriddenFields = null)
        {
            _fields = schema?.Fields ?? throw new ArgumentNullException(nameof(schema));
            Type = schema.Type;
            OverriddenFields = overriddenFields;
            ComponentReferenceDelimiter = componentReferenceDelimiter;
        }

        /// <summary>
        /// Like every accessor below, this returns null when neither the overrides nor the base
        /// fields list the name. An override replaces the whole base entry: for example, an
        /// overriding Date field marked required wins even if the base Date field is optional.
        /// </summary>
        public RegionalSchema.IFieldMetadata Account => GetFieldByName(TransactionFieldName.Account);

        public RegionalSchema.IFieldMetadata BankAccount => GetFieldByName(TransactionFieldName.BankAccount);

        public RegionalSchema.IFieldMetadata ChequeNo => GetFieldByName(TransactionFieldName.ChequeNo);

        public RegionalSchema.IFieldMetadata Customer => GetFieldByName(TransactionFieldName.Customer);

        public RegionalSchema.IFieldMetadata Date => GetFieldByName(TransactionFieldName.Date);

        public RegionalSchema.IFieldMetadata DatePaid => GetFieldByName(TransactionFieldName.DatePaid);

        public RegionalSchema.IFieldMetadata Department => GetFieldByName(TransactionFieldName.Department);

        public RegionalSchema.IFieldMetadata Details => GetFieldByName(TransactionFieldName.Details);

        public RegionalSchema.IFieldMetadata DueDate => GetFieldByName(TransactionFieldName.DueDate);

        public RegionalSchema.IFieldMetadata Net => GetFieldByName(TransactionFieldName.Net);

        public RegionalSchema.IFieldMetadata PayRef => GetFieldByName(TransactionFieldName.PayRef);

        public RegionalSchema.IFieldMetadata Paid => GetFieldByName(TransactionFieldName.Paid);

        public RegionalSchema.IFieldMetadata Prefix => GetFieldByName(TransactionFieldName.Prefix);

        public RegionalSchema.IFieldMetadata Project => GetFieldByName(TransactionFieldName.Project);

        public RegionalSchema.IFieldMetadata Ref => GetFieldByName(TransactionFieldName.Ref);

        public RegionalSchema.IFieldMetadata Supplier => GetFieldByName(TransactionFieldName.Supplier);

        public RegionalSchema.IFieldMetadata TaxCode => GetFieldByName(TransactionFieldName.TaxCode);

        public RegionalSchema.IFieldMetadata TaxCodeAdd1 => GetFieldByName(TransactionFieldName.TaxCodeAdd1);

        public RegionalSchema.IFieldMetadata TaxCodeAdd2 => GetFieldByName(TransactionFieldName.TaxCodeAdd2);

        public RegionalSchema.IFieldMetadata TaxCodeAdd3 => GetFieldByName(TransactionFieldName.TaxCodeAdd3);

        public RegionalSchema.IFieldMetadata TaxCodeAdd4 => GetFieldByName(TransactionFieldName.TaxCodeAdd4);

        public RegionalSchema.IFieldMetadata VAT => GetFieldByName(TransactionFieldName.VAT);

        /// <summary>
        /// Retrieves the <see cref="RegionalSchema.TransactionField"/> schema metadata, or <b>null</b> if it
        /// is not found.
        /// </summary>
        /// <param name="name">The field name</param>
        /// <returns></returns>
        public RegionalSchema.TransactionField GetFieldByName(TransactionFieldName name) 
            => OverriddenFields?.FirstOrDefault(overridden => overridden.Name == name)
            ?? _fields?.FirstOrDefault(field => field.Name == name);
        
        /// <summary>
        /// Same lookup as GetFieldByName, returning the same object typed as IFieldMetadata.
        /// </summary>
        public RegionalSchema.IFieldMetadata GetMetadataByName(TransactionFieldName name)
        {
            return GetFieldByName(name);
        }
    }
}
