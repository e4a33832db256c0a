/*
 * Maps each kind of transaction to the name of its page, looked up from a type argument or from a
 * transaction's runtime type. Both public methods go through one private lookup, which throws when
 * a type has no entry.
 */
using System;
using System.Collections.Generic;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Exceptions;

namespace BraviNor.UI.Core.Helpers
{
    /// <summary>
    /// Names the page that captures or shows each kind of transaction.
    /// </summary>
    public static class NavigationHelper
    {
        /// <summary>
        /// Keys are exact types, so a subclass of a listed type finds no page.
        /// </summary>
        private static readonly IDictionary<Type, string> _pages = new Dictionary<Type, string>
        {
            { typeof(ImageOnlyTransaction), "ImageOnlyPage" },
            { typeof(ExpenseTransaction), "PaymentPage" },
            { typeof(IncomeTransaction), "ReceiptPage" },
            { typeof(CustomerReceiptTransaction), "SalesReceiptPage" },
            { typeof(SupplierPaymentTransaction), "PurchasePaymentPage" },
            { typeof(CustomerInvoiceTransaction), "SalesInvoiceSRAPage" },
            { typeof(SupplierInvoiceTransaction), "PurchaseInvoicePPAPage" }
        };

        public static string GetNavigationPathForTransaction<T>() where T : TransactionBase
        {
            return GetNavigationPath(typeof(T));
        }

        /// <summary>
        /// Throws ArgumentNullException for a null transaction, and
        /// CaptureInvalidTransactionTypeException for a kind no page captures.
        /// </summary>
        public static string GetNavigationPathForTransaction(TransactionBase transaction)
        {
            // GetType gives the runtime type, so an ExpenseTransaction held as TransactionBase
            // still yields "PaymentPage".
            return GetNavigationPath((transaction ?? throw new ArgumentNullException(nameof(transaction))).GetType());
        }

        private static string GetNavigationPath(Type transactionType)
        {
            // The unlisted type's name goes into the exception message.
            return _pages.TryGetValue(transactionType, out var page)
                ? page
                : throw new CaptureInvalidTransactionTypeException($"No page for transaction type '{transactionType.Name}'");
        }
    }
}
