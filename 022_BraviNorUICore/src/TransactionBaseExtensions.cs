using System;
using System.Linq;
using System.Reflection;
using BraviNor.Model.Transaction;
using BraviNor.Model.Transaction.Validation;
using BraviNor.Model.Transaction.Validation.Validator;

namespace BraviNor.UI.Core
{
    public static class TransactionBaseExtensions
    {
        /// <summary>
        /// Sets the transaction's value of a schema field, the key being the field's
        /// TransactionFieldName (any case), for example "Customer" or "TaxCode". The value goes to
        /// the property mapped to that field, so it must be of that property's type or null.
        /// </summary>
        public static void SetValue(this TransactionBase transaction, string key, object value)
        {
            var fieldName = (TransactionFieldName)Enum.Parse(typeof(TransactionFieldName), key, true);
            var property = transaction.GetType()
                                      .GetProperties()
                                      .Single(prop => prop.HasAttributeWithValue<MappedSchemaFieldAttribute>(true, attrib => attrib.FieldName == fieldName));

            property.SetValue(transaction, value);
        }
    }
}
