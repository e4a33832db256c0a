/*
 * A static table maps each concrete transaction type to a lambda that calls its company-and-image
 * constructor. CreateNewTransaction looks up the exact generic type and casts the built instance
 * back to that type. Supporting a new type means adding an entry here.
 */
using System;
using System.Collections.Generic;
using BraviNor.Model;
using BraviNor.Model.Transaction;

namespace BraviNor.Core.Common
{
    public partial class TransactionRepository
    {
        /// <summary>
        /// The new-capture constructor of each concrete transaction type.
        /// </summary>
        private static readonly IReadOnlyDictionary<Type, Func<Company, byte[], TransactionBase>> _TransactionFactories =
            new Dictionary<Type, Func<Company, byte[], TransactionBase>>
            {
                { typeof(ImageOnlyTransaction), (company, imageBytes) => new ImageOnlyTransaction(company, imageBytes) },
                { typeof(ExpenseTransaction), (company, imageBytes) => new ExpenseTransaction(company, imageBytes) },
                { typeof(IncomeTransaction), (company, imageBytes) => new IncomeTransaction(company, imageBytes) },
                { typeof(CustomerInvoiceTransaction), (company, imageBytes) => new CustomerInvoiceTransaction(company, imageBytes) },
                { typeof(CustomerReceiptTransaction), (company, imageBytes) => new CustomerReceiptTransaction(company, imageBytes) },
                { typeof(SupplierInvoiceTransaction), (company, imageBytes) => new SupplierInvoiceTransaction(company, imageBytes) },
                { typeof(SupplierPaymentTransaction), (company, imageBytes) => new SupplierPaymentTransaction(company, imageBytes) }
            };

        /// <summary>
        /// Builds a new capture of the concrete type TTransaction for the company, holding the image.
        /// </summary>
        private TTransaction CreateNewTransaction<TTransaction>(Company company, byte[] imageBytes)
            where TTransaction : TransactionBase
        {
            // The lookup matches the exact type only, so TransactionBase or any type missing from
            // the table throws instead of being built. For example, ExpenseTransaction finds its
            // entry and runs new ExpenseTransaction(company, imageBytes).
            if (!_TransactionFactories.TryGetValue(typeof(TTransaction), out var createTransaction))
            {
                throw new ArgumentException($"Transaction type '{typeof(TTransaction).Name}' cannot be created", nameof(TTransaction));
            }

            // The cast holds because each entry's lambda builds the very type it is keyed by.
            return (TTransaction)createTransaction(company, imageBytes);
        }
    }
}
