/*
 * Creates the transaction through a per-type factory for a fresh company, loads that company's
 * regional schema for the type from SchemaProvider, and initialises the transaction with it.
 * Filled builds on New by setting only the fields that schema marks required. This gives
 * validation tests a passing baseline in which one field at a time can be changed.
 */
using System;
using System.Collections.Generic;
using BraviNor.Common.Localization;
using BraviNor.Localization;
using BraviNor.Model;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using ModelCompany = BraviNor.Model.Company;

namespace BraviNor.Tests.Part021
{
    /// <summary>
    /// Builds captures as the app does: a new transaction of a type for a company, initialised with
    /// the company's regional transaction schema and the ledger's global schema.
    /// </summary>
    internal static class Capture
    {
        /// <summary>
        /// Maps each transaction type to its constructor, which takes the company and the image
        /// bytes. A type missing from this map makes New throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<TransactionType, Func<ModelCompany, byte[], TransactionBase>> _Factories =
            new Dictionary<TransactionType, Func<ModelCompany, byte[], TransactionBase>>
            {
                { TransactionType.ImageOnly, (c, i) => new ImageOnlyTransaction(c, i) },
                { TransactionType.Expense, (c, i) => new ExpenseTransaction(c, i) },
                { TransactionType.Income, (c, i) => new IncomeTransaction(c, i) },
                { TransactionType.CustomerInvoice, (c, i) => new CustomerInvoiceTransaction(c, i) },
                { TransactionType.CustomerReceipt, (c, i) => new CustomerReceiptTransaction(c, i) },
                { TransactionType.SupplierInvoice, (c, i) => new SupplierInvoiceTransaction(c, i) },
                { TransactionType.SupplierPayment, (c, i) => new SupplierPaymentTransaction(c, i) }
            };

        public static ModelCompany Company(string schemaName = SupportedSchema.Sage_50_GB_Accounts)
        {
            // Each call creates a new company with a random GUID identifier, so no two captures
            // share a company.
            return new ModelCompany(new ModelCompany.MicrosoftGroupIdentifier(Guid.NewGuid().ToString(), "Test company"))
            {
                DefaultSchemaName = schemaName
            };
        }

        public static TransactionBase New(TransactionType type, TransactionSchemaMetadata globalSchema = null)
        {
            var company = Company();
            var transaction = _Factories[type](company, new byte[] { 1 });
            // The async schema lookup is blocked on so the builder stays synchronous.
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException.
            var schema = new SchemaProvider().GetTransactionSchemaAsync(company, type).GetAwaiter().GetResult();
            // A missing global schema becomes an empty TransactionSchemaMetadata, so Initialize is
            // never passed null from here.
            transaction.Initialize(schema, globalSchema ?? new TransactionSchemaMetadata());
            return transaction;
        }

        /// <summary>
        /// A capture with every field its region requires filled in, and nothing else.
        /// </summary>
        public static TransactionBase Filled(TransactionType type, TransactionSchemaMetadata globalSchema = null)
        {
            var transaction = New(type, globalSchema);
            // The as cast gives null for any transaction that is not a LedgerTransaction, so the
            // Account, Net and Ref cases below would throw if a schema marked them required for
            // such a type.
            var ledger = transaction as LedgerTransaction;

            foreach (TransactionFieldName field in Enum.GetValues(typeof(TransactionFieldName)))
            {
                // Fields that have no metadata in the schema count as not required, through ?. and
                // ?? false, and are left empty along with the optional ones.
                if (!(transaction.Schema.GetMetadataByName(field)?.IsRequired ?? false))
                    continue;

                switch (field)
                {
                    case TransactionFieldName.Account: ledger.Account = new Account { Id = "acc-1", Code = "4000" }; break;
                    case TransactionFieldName.BankAccount:
                        // An invoice takes its bank account only when it is paid.
                        if (!(transaction is CustomerInvoiceTransaction || transaction is SupplierInvoiceTransaction))
                            transaction.BankAccount = new BankAccount { Id = "bank-1", Code = "1200" };
                        break;
                    case TransactionFieldName.Customer: transaction.Customer = new Customer { Id = "cus-1", Code = "C1" }; break;
                    case TransactionFieldName.Supplier: transaction.Supplier = new Supplier { Id = "sup-1", Code = "S1" }; break;
                    // 100 is positive, so the baseline passes the positive-amount rule that the
                    // validation cases test.
                    case TransactionFieldName.Net: ledger.Net = 100f; break;
                    case TransactionFieldName.Ref: ledger.Ref = "R1"; break;
                }
            }

            // An image-only capture needs exactly one of its resources chosen, which is the rule
            // the "image only with no choice" case breaks by clearing this supplier. So the
            // supplier is set whatever the schema requires.
            if (type == TransactionType.ImageOnly)
                transaction.Supplier = new Supplier { Id = "sup-1", Code = "S1" };

            return transaction;
        }
    }
}
