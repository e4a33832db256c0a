/*
 * Checks that items from the previous version's activity file become current transactions and are
 * moved into per-company storage. The helpers build activity items as JSON (Activity, with
 * reference records from Coded). They either write the items as the legacy file through
 * StorageHandler, where DatasetMigrator picks them up, or pass them straight to TransactionParser.
 * xUnit creates a new instance for each test, and LocalStorageTest gives each instance a new data
 * folder, so the legacy file, stored transactions and images from one test are never seen by
 * another. The migration tests check the per-item results, what each company has stored afterwards
 * and whether the legacy file is still there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Legacy;
using BraviNor.DataAccess.Legacy.Transaction;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;
using BraviNor.Tests.Part016;
using Newtonsoft.Json.Linq;
using Xunit;
using static BraviNor.DataAccess.Legacy.Constants.LegacyStorageMetadata;
using Group = BraviNor.Model.Company.MicrosoftGroupIdentifier;

namespace BraviNor.Tests.Part017
{
    /// <summary>
    /// The previous version's activity file: a JSON array of activity items, each with its payload's
    /// TransactionType and company, kept encrypted as UTF-16 text in the legacy folder.
    /// </summary>
    [Collection("Local storage")]
    public class MigrationTests : LocalStorageTest
    {
        /// <summary>
        /// A fixed UTC time, so stored timestamps can be compared exactly. The first test expects a
        /// migrated Posted item's Posted value to be LastModifiedDate (Created plus two hours), not
        /// CreatedDate.
        /// </summary>
        private static readonly DateTime Created = new DateTime(2019, 3, 1, 9, 30, 0, DateTimeKind.Utc);
        /// <summary>
        /// New random group ids for each instance. Test 233 uses the id to find company B's
        /// transaction file ("CaptureData_" plus the id).
        /// </summary>
        private readonly Group _groupA = new Group(Guid.NewGuid().ToString(), "Company A");
        private readonly Group _groupB = new Group(Guid.NewGuid().ToString(), "Company B");

        /// <summary>
        /// Builds a reference record whose Id is "id-" plus the code and whose Name starts with the
        /// code. The first test expects "7500 Office costs" to arrive as Code "7500" with
        /// Description "Office costs".
        /// </summary>
        private static JObject Coded(string code, string name, string type = null) =>
            JObject.FromObject(new { Id = "id-" + code, Code = code, Name = name, Type = type });

        /// <summary>
        /// Builds one legacy activity item. The payload carries the stored TransactionType (a name
        /// or a number) and a Company object holding the group's name and id. The outer item
        /// carries the state, the timestamps and an error message padded with spaces, which test
        /// 169 expects back trimmed. With fields null, the payload holds only those two entries.
        /// </summary>
        private static JObject Activity(object storedType, Group group, string state = "Posted", object fields = null, string id = null)
        {
            // The anonymous object is turned into JSON first. TransactionType and Company are set
            // afterwards, so they replace any field of the same name.
            var payload = fields == null ? new JObject() : JObject.FromObject(fields);
            payload["TransactionType"] = JToken.FromObject(storedType);
            payload["Company"] = JObject.FromObject(new { Name = group.Name, groupId = group.Id });
            // Without an id, the item gets a new GUID. Test 209 passes "not-a-guid" to get an item
            // that the model refuses.
            return JObject.FromObject(new
            {
                ID = id ?? Guid.NewGuid().ToString(),
                Company = group.Name,
                State = state,
                ErrorMessage = " Nominal code missing ",
                CreatedDate = Created,
                LastModifiedDate = Created.AddHours(2),
                Payload = payload
            });
        }

        /// <summary>
        /// Writes the items as one JSON array under the legacy folder and file name, with an empty
        /// second argument to SaveFile. This is the file that DatasetMigrator reads and that
        /// TransactionReader.TransactionFileExistsAsync looks for.
        /// </summary>
        private static async Task WriteLegacyFile(params JObject[] activities)
        {
            await new StorageHandler().SaveFile(TransactionFile.FolderName, "", TransactionFile.FileName, new JArray(activities).ToString());
        }

        /// <summary>
        /// Skips storage and gives the JSON text to the parser directly, then makes a list so tests
        /// can index and count the results.
        /// </summary>
        private static async Task<List<TransactionBase>> Parse(params JObject[] activities)
        {
            return (await new TransactionParser().ExtractFromJsonAsync(new JArray(activities).ToString())).ToList();
        }

        [Fact]
        public async Task DatasetMigrator_MovesLegacyActivitiesIntoEachCompanysTransactionsAndRemovesTheFile()
        {
            var storage = new StorageHandler();
            var kept = new ImageOnlyTransaction(Guid.NewGuid().ToString(), DateTime.UtcNow, TransactionState.PendingUpload, _groupA, "image-0", null);
            await new DataRepository(storage).SaveCompanyTransactionsAsync(_groupA, new[] { kept });
            var expenseId = Guid.NewGuid().ToString();
            // Two items for two companies. Company A gets a Posted BankPayment with an account,
            // bank, tax code, net, VAT, padded details and an image. Company B gets a
            // PendingNotSent SIR marked paid.
            await WriteLegacyFile(
                Activity("BankPayment", _groupA, "Posted", new
                {
                    Nominal = Coded("7500", "7500 Office costs"),
                    BankAccount = Coded("1200", "1200 Bank", "Cheque"),
                    TaxCode = Coded("T1", "T1 Standard"),
                    Net = "100",
                    VAT = "20",
                    Details = " Taxi ",
                    Date = Created.AddDays(-1)
                }, expenseId),
                Activity("SIR", _groupB, "PendingNotSent", new { Customer = Coded("C1", "C1 Customer"), Net = "50", Paid = true, PayRef = "P1", BankAccount = Coded("1210", "1210 Cash", "Cash") }));
            // Stores the receipt image in the legacy folder under the activity's ID. After
            // migration it must be readable through the expense's new ImageFileName.
            await storage.SaveImage(TransactionFile.FolderName, null, expenseId, new byte[] { 9, 8, 7 });

            // The migrator returns one result per migrated item, here two.
            var results = (await new DatasetMigrator().AttemptToMigrateLegacyTransactionsAsync()).ToList();

            Assert.Equal(2, results.Count);
            Assert.All(results, result => Assert.True(result.Success));
            var repository = new DataRepository(new StorageHandler());
            var companyA = (await repository.SelectCompanyTransactionsAsync(_groupA)).ToList();
            Assert.Equal(kept.Id, companyA[0].Id);
            var expense = Assert.IsType<ExpenseTransaction>(companyA[1]);
            // The legacy ID becomes the CorrelationId. "Posted" becomes Completed, with the Posted
            // time taken from LastModifiedDate.
            Assert.Equal((expenseId, TransactionState.Completed, Created.AddHours(2)), (expense.CorrelationId, expense.State, expense.Posted.Value));
            // Traced: Name "7500 Office costs" gives Description "Office costs", Details " Taxi "
            // is trimmed to "Taxi", and the Net string "100" becomes 100f.
            Assert.Equal(("7500", "Office costs", "Taxi", 100f), (expense.Account.Code, expense.Account.Description, expense.Details, expense.Net.Value));
            Assert.Equal(BankAccount.BankAccountType.Cheque, expense.BankAccount.Type);
            // The single VAT of "20" under TaxCode T1 becomes exactly one tax amount of 20.
            Assert.Equal(20f, Assert.Single(expense.TaxAmounts).Amount);
            Assert.Equal(new byte[] { 9, 8, 7 }, await new ImageRepository(new StorageHandler()).ReadImageAsync(expense.ImageFileName));

            var invoice = Assert.IsType<CustomerInvoiceTransaction>(Assert.Single(await repository.SelectCompanyTransactionsAsync(_groupB)));
            // "PendingNotSent" maps to PendingUpload. Paid, PayRef and the customer's code are
            // carried over.
            Assert.Equal((TransactionState.PendingUpload, true, "P1", "C1"), (invoice.State, invoice.IsPaid.Value, invoice.PayRef, invoice.Customer.Code));
            // Posted is left null because the state is not Completed.
            Assert.Null(invoice.Posted);
            // Messages is left null because the item is not Rejected.
            Assert.Null(invoice.Messages);
            // The legacy file is removed once every company's transactions were saved.
            Assert.False(await new TransactionReader(new StorageHandler()).TransactionFileExistsAsync());
        }

        /// <summary>
        /// Each legacy type name or short form maps to one current type. The stored integer 2 is
        /// read the same way as a name and yields Income.
        /// </summary>
        [Theory]
        [InlineData("ImageOnly", TransactionType.ImageOnly)]
        [InlineData("BankPayment", TransactionType.Expense)]
        [InlineData("CashPayment", TransactionType.Expense)]
        [InlineData("CreditCardPayment", TransactionType.Expense)]
        [InlineData("VP", TransactionType.Expense)]
        [InlineData("BankReceipt", TransactionType.Income)]
        [InlineData("CashReceipt", TransactionType.Income)]
        [InlineData("CreditCardReceipt", TransactionType.Income)]
        [InlineData("VR", TransactionType.Income)]
        [InlineData("SalesInvoice", TransactionType.CustomerInvoice)]
        [InlineData("SIR", TransactionType.CustomerInvoice)]
        [InlineData("SalesReceipt", TransactionType.CustomerReceipt)]
        [InlineData("SalesReceiptOnAccount", TransactionType.CustomerReceipt)]
        [InlineData("PurchaseInvoice", TransactionType.SupplierInvoice)]
        [InlineData("PIP", TransactionType.SupplierInvoice)]
        [InlineData("PurchasePayment", TransactionType.SupplierPayment)]
        [InlineData("PurchasePaymentOnAccount", TransactionType.SupplierPayment)]
        [InlineData(2, TransactionType.Income)]
        public async Task Parser_TranslatesEachLegacyTypeByNameOrNumber(object storedType, TransactionType expected)
        {
            // Every row uses the same payload with a supplier record. The group identifier comes
            // from the payload's Company object.
            var transaction = Assert.Single(await Parse(Activity(storedType, _groupA, fields: new { Supplier = Coded("S1", "S1 Supplier") })));

            Assert.Equal(expected, transaction.Type);
            Assert.Equal(_groupA, transaction.GroupIdentifier);
        }

        /// <summary>
        /// "Archived" and an empty state both map to Completed, as "Posted" does.
        /// </summary>
        [Theory]
        [InlineData("Posted", TransactionState.Completed)]
        [InlineData("PendingSent", TransactionState.Uploaded)]
        [InlineData("PendingNotSent", TransactionState.PendingUpload)]
        [InlineData("Failed", TransactionState.Rejected)]
        [InlineData("Archived", TransactionState.Completed)]
        [InlineData("", TransactionState.Completed)]
        public async Task Parser_MapsLegacyStatesAndKeepsTheErrorOnlyForARejectedItem(string state, TransactionState expected)
        {
            var expense = Assert.IsType<ExpenseTransaction>(Assert.Single(await Parse(Activity("BankPayment", _groupA, state))));

            Assert.Equal(expected, expense.State);
            // Posted is set only when the state maps to Completed.
            Assert.Equal(expected == TransactionState.Completed, expense.Posted.HasValue);
            // Only a Rejected item keeps the error, trimmed to "Nominal code missing". Every other
            // state leaves Messages null.
            Assert.Equal(expected == TransactionState.Rejected ? new[] { "Nominal code missing" } : null, expense.Messages?.Select(m => m.Message));
        }

        /// <summary>
        /// Only Cheque and CreditCard are asserted to come through. An unknown name such as
        /// "Savings", or none at all, leaves Type null.
        /// </summary>
        [Theory]
        [InlineData("Cheque", BankAccount.BankAccountType.Cheque)]
        [InlineData("CreditCard", BankAccount.BankAccountType.CreditCard)]
        [InlineData("Savings", null)]
        [InlineData(null, null)]
        public async Task Parser_KeepsAKnownBankAccountTypeAndLeavesAnyOtherUnset(string legacyType, BankAccount.BankAccountType? expected)
        {
            // An ImageOnly item is used, and its BankAccount is still read from the payload.
            var transaction = Assert.Single(await Parse(Activity("ImageOnly", _groupA, fields: new { BankAccount = Coded("1200", "1200 Bank", legacyType) })));

            Assert.Equal(expected, transaction.BankAccount.Type);
        }

        [Fact]
        public async Task Parser_TakesGroupedTaxAmountsOverTheSingleVatAndNoneWithoutATaxCode()
        {
            // The first payload has the main code with VAT 20, slot 1 with T5 and 5, and slot 2
            // with T0 but no amount. The expected outcome is only (T5, 5): once the extra slots
            // are filled, the single VAT is not used, and a slot without an amount gives nothing.
            // The second payload has the same VAT and slot but no main TaxCode.
            var slots = new { TaxCode = Coded("T1", "T1 Standard"), VAT = "20", TaxCodeAdd1 = Coded("T5", "T5 Reduced"), TaxAmountAdd1 = "5", TaxCodeAdd2 = Coded("T0", "T0 Zero") };
            var noCode = new { VAT = "20", TaxCodeAdd1 = Coded("T5", "T5 Reduced"), TaxAmountAdd1 = "5" };

            // Both items are BankPayments. The cast to LedgerTransaction gives access to
            // TaxAmounts.
            var transactions = (await Parse(Activity("BankPayment", _groupA, fields: slots), Activity("BankPayment", _groupA, fields: noCode))).Cast<LedgerTransaction>().ToList();

            Assert.Equal(new[] { ("T5", 5f) }, transactions[0].TaxAmounts.Select(t => (t.Code.Code, t.Amount)));
            // Without a main TaxCode, no tax amounts are produced, even though VAT and slot 1 are
            // present.
            Assert.Null(transactions[1].TaxAmounts);
        }

        /// <summary>
        /// Rows the model refuses: an ImageOnly item that is Failed or PendingSent, a Journal item,
        /// and an item whose ID is not a GUID.
        /// </summary>
        [Theory]
        [InlineData("ImageOnly", "Failed", null)]
        [InlineData("ImageOnly", "PendingSent", null)]
        [InlineData("Journal", "Posted", null)]
        [InlineData("BankPayment", "Posted", "not-a-guid")]
        public async Task DatasetMigrator_LeavesOutAnItemTheModelRefusesAndMigratesTheRest(string storedType, string state, string id)
        {
            await WriteLegacyFile(Activity(storedType, _groupA, state, new { Supplier = Coded("S1", "S1 Supplier") }, id), Activity("BankReceipt", _groupA));

            // The refused item gets no result at all, so the only result belongs to the
            // BankReceipt.
            var result = Assert.Single(await new DatasetMigrator().AttemptToMigrateLegacyTransactionsAsync());

            Assert.True(result.Success);
            var migrated = Assert.Single(await new DataRepository(new StorageHandler()).SelectCompanyTransactionsAsync(_groupA));
            Assert.Equal((result.Transaction.Id, TransactionType.Income), (migrated.Id, migrated.Type));
            // The legacy file is removed even though one item was left out.
            Assert.False(await new TransactionReader(new StorageHandler()).TransactionFileExistsAsync());
        }

        /// <summary>
        /// With no legacy file, there are no results and no company file is created.
        /// </summary>
        [Fact]
        public async Task DatasetMigrator_DoesNothingWithoutALegacyFile()
        {
            Assert.Empty(await new DatasetMigrator().AttemptToMigrateLegacyTransactionsAsync());
            // A company with nothing stored reads back as null, not as an empty list.
            Assert.Null(await new DataRepository(new StorageHandler()).SelectCompanyTransactionsAsync(_groupA));
        }

        [Fact]
        public async Task DatasetMigrator_KeepsTheLegacyFileWhenACompanysTransactionsCannotBeSaved()
        {
            // Puts non-list text into company B's transaction file so that saving B's migrated
            // item fails.
            var storage = new StorageHandler();
            await storage.WriteToFile("CaptureData_" + _groupB.Id, "captureTransaction", "not a transaction list");
            await WriteLegacyFile(Activity("BankPayment", _groupA), Activity("BankPayment", _groupB));

            var results = (await new DatasetMigrator().AttemptToMigrateLegacyTransactionsAsync()).ToList();

            // Results follow item order. Company A's save succeeds even though B's fails.
            Assert.Equal(new[] { (_groupA, true), (_groupB, false) }, results.Select(r => (r.Transaction.GroupIdentifier, r.Success)));
            // The failed company's result carries an ApplicationException.
            Assert.IsType<ApplicationException>(results[1].Error);
            Assert.Single(await new DataRepository(storage).SelectCompanyTransactionsAsync(_groupA));
            // Because one company could not be saved, the legacy file stays in place.
            Assert.True(await new TransactionReader(storage).TransactionFileExistsAsync());
        }
    }
}
