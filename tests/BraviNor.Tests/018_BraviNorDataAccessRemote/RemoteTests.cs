/*
 * Covers three things: turning capture transactions into the ledger's transaction records, naming
 * the schema transaction type, and reading dataset metadata from a Microsoft Graph group. All
 * tests share one company whose resource names RemoteTest.Schema and whose base currency is GBP.
 * Before translation, Initialized attaches the transaction schema that SchemaProvider loads for
 * the transaction's type. The translation tests then inspect the Main record, and the Additional
 * record produced for a paid invoice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.DataAccess.Remote;
using BraviNor.DataAccess.Remote.Resource.Translators;
using BraviNor.Localization;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using Xunit;
using ModelCompany = BraviNor.Model.Company;

namespace BraviNor.Tests.Part018
{
    public class RemoteTests
    {
        /// <summary>
        /// Shared by every test. The unpaid supplier invoice, whose supplier has no currency, is
        /// expected in this GBP, while the paid invoice takes its customer's EUR.
        /// </summary>
        private static readonly ModelCompany _company = new ModelCompany(new ModelCompany.MicrosoftGroupIdentifier(Guid.NewGuid().ToString(), "Acme Ltd"))
        {
            Resource = new BraviNor.Model.Resource.Company { Id = "co-1", Name = "Acme Ltd", BaseCurrency = "GBP", Schema = RemoteTest.Schema }
        };

        /// <summary>
        /// Loads the schema for the transaction's type and initializes the transaction with
        /// customer codes enabled. The invoice test below expects the customer's Code "ACME" as the
        /// link id, while the supplier invoice gets the supplier's Id.
        /// </summary>
        private static async Task<T> Initialized<T>(T transaction) where T : TransactionBase
        {
            transaction.Initialize(await new SchemaProvider().GetTransactionSchemaAsync(_company, transaction.Type),
                new TransactionSchemaMetadata { IsCustomerCodeSupported = true });
            return transaction;
        }

        // --- jobs ---

        [Fact]
        public async Task TranslateFromModel_PostsAPaidInvoiceAndItsPaymentUnderTheCapturesCorrelationId()
        {
            // A paid customer invoice with a net of 100, a tax amount of 20, a cheque number and a
            // payment reference.
            var invoice = await Initialized(new CustomerInvoiceTransaction(_company, new byte[] { 1 })
            {
                Customer = new Customer { Id = "cus-1", Code = "ACME", Financial = new Financial { Currency = "EUR" } },
                Account = new Account { Id = "acc-1" },
                BankAccount = new BankAccount { Id = "bank-1" },
                Net = 100,
                TaxAmounts = new[] { new TaxAmount { Amount = 20, Code = new TaxCode { Id = "tax-1", Code = "T1" } } },
                Ref = "INV1",
                ChequeNo = "000123",
                IsPaid = true,
                DatePaid = DateTime.UtcNow.Date,
                PayRef = "PAY1"
            });

            var prepared = await new TransactionTranslator().TranslateFromModelAsync(_company, invoice);

            var main = prepared.Main;
            // The main record's id and originator id are both the capture's CorrelationId, with
            // originator type "first".
            Assert.Equal((invoice.CorrelationId, "first", invoice.CorrelationId), (main.Id, main.OriginatorType, main.OriginatorId));
            Assert.Equal(("SalesInvoice", "customer", "ACME", "EUR", "acc-1"), (main.Type, main.LinkType, main.LinkId, main.Currency, main.AccountId));
            Assert.Equal(("T1", 20d), (main.TaxAmounts.Single().Code, main.TaxAmounts.Single().Amount.Value));
            // The cheque number travels in AdditionalData under "chequeNo".
            Assert.Equal("000123", main.AdditionalData["chequeNo"]);
            var payment = prepared.Additional;
            Assert.Equal(("SalesReceipt", "second", invoice.CorrelationId), (payment.Type, payment.OriginatorType, payment.OriginatorId));
            // Traced: the payment amount is the net 100 plus the tax 20, giving 120. The payment
            // is posted to the invoice's bank account with PayRef as its reference.
            Assert.Equal(("bank-1", "PAY1", 120d, "ACME"), (payment.AccountId, payment.Reference, payment.NetAmount.Value, payment.LinkId));
            // The payment gets its own id. Its originator id ("second") still ties it to the
            // capture.
            Assert.NotEqual(main.Id, payment.Id);
        }

        // --- rules and error paths ---

        [Fact]
        public async Task TranslateFromModel_PostsAnUnpaidInvoiceAlone()
        {
            // Unpaid, with a supplier that has no currency.
            var invoice = await Initialized(new SupplierInvoiceTransaction(_company, new byte[] { 1 }) { Supplier = new Supplier { Id = "sup-1", Code = "OFF" }, Net = 10 });

            var prepared = await new TransactionTranslator().TranslateFromModelAsync(_company, invoice);

            Assert.Equal(("PurchaseInvoice", "supplier", "sup-1", "GBP"), (prepared.Main.Type, prepared.Main.LinkType, prepared.Main.LinkId, prepared.Main.Currency));
            // Without IsPaid, no payment record is produced.
            Assert.Null(prepared.Additional);
        }

        /// <summary>
        /// For expense and income, the bank account type chooses the prefix (Cheque gives Bank,
        /// Cash gives Cash, CreditCard gives CreditCard). ImageOnly and SupplierPayment keep their
        /// fixed names whatever the bank type.
        /// </summary>
        [Theory]
        [InlineData(TransactionType.Expense, BankAccount.BankAccountType.Cheque, "BankPayment")]
        [InlineData(TransactionType.Expense, BankAccount.BankAccountType.Cash, "CashPayment")]
        [InlineData(TransactionType.Income, BankAccount.BankAccountType.CreditCard, "CreditCardReceipt")]
        [InlineData(TransactionType.ImageOnly, BankAccount.BankAccountType.Cheque, "ImageOnly")]
        [InlineData(TransactionType.SupplierPayment, BankAccount.BankAccountType.Cash, "PurchasePayment")]
        public void GetSchemaTransactionType_NamesTheLedgerTransaction(TransactionType type, BankAccount.BankAccountType bankType, string expected)
        {
            // No schema is attached here; naming needs only the type and the bank account.
            TransactionBase transaction = type == TransactionType.Expense ? new ExpenseTransaction(_company, new byte[] { 1 })
                : type == TransactionType.Income ? new IncomeTransaction(_company, new byte[] { 1 })
                : type == TransactionType.ImageOnly ? new ImageOnlyTransaction(_company, new byte[] { 1 })
                : (TransactionBase)new SupplierPaymentTransaction(_company, new byte[] { 1 });
            transaction.BankAccount = new BankAccount { Id = "b", Type = bankType };

            Assert.Equal(expected, new TransactionTranslator().GetSchemaTransactionType(transaction));
        }

        /// <summary>
        /// Description JSON marked isSageMetadata true wins. If the marker is false, or the
        /// description is not JSON, the group's extension property is used.
        /// </summary>
        [Theory]
        [InlineData("{\"isSageMetadata\": true, \"datasetIdentifier\": \"from-description\"}", "from-description")]
        [InlineData("{\"isSageMetadata\": false, \"datasetIdentifier\": \"not-marked\"}", "from-extension")]
        [InlineData("Our shared files", "from-extension")]
        public void GroupMetadataReader_PrefersTheDescriptionsMetadataToTheExtension(string description, string expected)
        {
            var group = new Group
            {
                Description = description,
                AdditionalData = new System.Collections.Generic.Dictionary<string, object>
                {
                    ["extlri6wn9h_overdriveCompany"] = new JObject { ["datasetIdentifier"] = "from-extension", ["applicationData"] = "{\"IsRolesEnabled\": true}" }
                }
            };

            // Metadata is found in all three rows.
            Assert.True(new GroupMetadataReader().TryExtractDatasetMetadata(group, out var metadata));

            Assert.Equal(expected, metadata.DatasetIdentifier);
            // IsRolesEnabled comes from the extension's applicationData, so it is expected only
            // when the extension was used.
            Assert.Equal(expected == "from-extension", metadata.ApplicationData?.IsRolesEnabled ?? false);
        }
    }
}
