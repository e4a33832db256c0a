using System;
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core.ExtensionMethods
{
    public static class TransactionTypeExtensions
    {
        /// <summary>
        /// Maps each supported transaction type to its display-name translation key. Any other
        /// value, including a cast integer, throws ApplicationException naming the value. New enum
        /// members need a case here.
        /// </summary>
        public static TranslationKey GetDisplayNameTranslationKey(this TransactionType transactionType)
        {
            switch (transactionType)
            {
                case TransactionType.ExchangeRate:
                    return TranslationKey.TransactionTypeExchangeRate;
                case TransactionType.Invoice:
                    return TranslationKey.TransactionTypeInvoice;
                case TransactionType.SalesOrder:
                    return TranslationKey.TransactionTypeSalesOrder;
                case TransactionType.Expense:
                    return TranslationKey.TransactionTypeExpense;
                case TransactionType.PurchaseOrder:
                    return TranslationKey.TransactionTypePurchaseOrder;
                case TransactionType.WIPLog:
                    return TranslationKey.TransactionTypeWIPLog;
                case TransactionType.TimeAndExpense:
                    return TranslationKey.TransactionTypeTimeAndExpense;
                default:
                    throw new ApplicationException($"Type not supported : {transactionType}");
            }
        }
    }
}
