/*
 * Maps each supported transaction type to the translation key for its display name. Any value
 * without a case throws ApplicationException, so callers get either a key or an exception.
 */
using System;
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core.ExtensionMethods
{
    public static class TransactionTypeExtensions
    {
        public static TranslationKey GetDisplayNameTranslationKey(this TransactionType transactionType)
        {
            switch (transactionType)
            {
                case TransactionType.ImageOnly:
                    return TranslationKey.ActivityTransactionImageOnly;
                // Expense and Income map to the payment and receipt keys, not to keys named after
                // themselves.
                case TransactionType.Expense:
                    return TranslationKey.ActivityTransactionPayment;
                case TransactionType.Income:
                    return TranslationKey.ActivityTransactionReceipt;
                case TransactionType.CustomerInvoice:
                    return TranslationKey.ActivityTransactionSalesInvoice;
                case TransactionType.CustomerReceipt:
                    return TranslationKey.ActivityTransactionSalesReceipt;
                case TransactionType.SupplierInvoice:
                    return TranslationKey.ActivityTransactionPurchaseInvoice;
                case TransactionType.SupplierPayment:
                    return TranslationKey.ActivityTransactionPurchasePayment;
                default:
                    // Reached by any enum member without a case here, or by a cast integer outside
                    // the defined members. The message includes the value's ToString form.
                    throw new ApplicationException($"Type not supported : {transactionType}");
            }
        }
    }
}
