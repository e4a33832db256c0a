/*
 * Tests the resource, transaction and application-state services end to end against a RemoteTest
 * base. The base fakes a Graph tenant in which companies are groups with drive files and list
 * rows, and it can switch cloud reachability. SelectCompany adds and selects one company, and
 * Expense fills a new expense with the first account and bank account. Respond writes the verb
 * response the service would write, matched to a transaction by its correlation id. The selection
 * and the cached data outlive a single service instance. The "Local storage" collection keeps
 * these tests from running in parallel with other classes in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.Core;
using BraviNor.Model.Exception;
using BraviNor.Model.Transaction;
using BraviNor.Tests.Part018;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BraviNor.Tests.Part015
{
    /// <summary>
    /// The app's data jobs through the services as the app creates them, on a company in a Graph
    /// tenant of its own.
    /// </summary>
    [Collection("Local storage")]
    public class CoreJobsTests : RemoteTest
    {
        /// <summary>
        /// Single fails unless exactly one company passes the service's filters.
        /// SetSelectedCompanyAndRefreshResourcesAsync reports success by returning true.
        /// </summary>
        private async Task<(ResourceService Resources, string Group)> SelectCompany()
        {
            var group = AddCompany("Acme Ltd");
            var resources = new ResourceService();
            var selection = (await resources.GetCompaniesAsync(Auth)).Single();
            Assert.True(await resources.SetSelectedCompanyAndRefreshResourcesAsync(Auth, selection));
            return (resources, group);
        }

        private async Task<ExpenseTransaction> Expense(ResourceService resources, TransactionService transactions, string reference)
        {
            // The new transaction gets the receipt image supplied by the base class.
            var expense = await transactions.CreateNewTransactionAsync<ExpenseTransaction>(Receipt());
            expense.Account = (await resources.GetAccountsAsync(TransactionType.Expense)).First();
            expense.BankAccount = (await resources.GetBankAccountsAsync(TransactionType.Expense)).First();
            expense.Net = 12.5f;
            expense.Ref = reference;
            return expense;
        }

        /// <summary>The verb response the service writes for a posted transaction.</summary>
        private void Respond(string group, LedgerTransaction transaction, string state, string messages = "") =>
            AddRow(group, "_verbs", "verbResponse", Guid.NewGuid().ToString(), DateTime.UtcNow.ToString("o"), DateTime.UtcNow.ToString("o"), "service",
                BraviNor.Common.Constants.Authentication.CaptureClientId, "posttransaction", new JObject { ["Id"] = transaction.CorrelationId }.ToString(), "", state, messages);

        // --- jobs ---

        [Fact]
        public async Task GetCompanies_ListsTheDatasetGroupsWithTheCaptureRole_AndTheCachedListOffline()
        {
            // A company without a dataset and one without the capture role are both left out,
            // which Single in SelectCompany then proves.
            AddCompany("No dataset", withDataset: false);
            AddCompany("No capture role", withCaptureRole: false);
            var (resources, group) = await SelectCompany();

            Assert.Equal("2.1", resources.SelectedCompany.Dataset.Version);
            Assert.True(resources.SelectedCompany.Dataset.AreRolesApplied);
            CloudReachable(false);
            // Offline, a fresh service returns the list cached by the earlier online call.
            var offline = (await new ResourceService().GetCompaniesAsync(Auth)).Single();
            Assert.Equal(("Acme Ltd", group), (offline.Name, offline.Group.Id));
        }

        [Fact]
        public async Task SelectCompany_SyncsTheDatasetForOfflineUse_WithTheRegionsMenuAndTransactionTypes()
        {
            await SelectCompany();
            // Clearing the in-memory state with the cloud unreachable forces every read below to
            // come from what the selection saved locally.
            ResourceService.ClearCachedState();
            CloudReachable(false);

            var resources = new ResourceService();
            Assert.Equal("Acme Ltd", resources.SelectedCompany.Name);
            Assert.Equal(new[] { "4000", "7400" }, (await resources.GetAccountsAsync(TransactionType.Expense)).Select(a => a.Code));
            Assert.Equal(BraviNor.Model.Resource.BankAccount.BankAccountType.Cash, (await resources.GetBankAccountsAsync(TransactionType.Income)).Last().Type);
            // The regional schema filters no list by the base currency, so the EUR customer is offered too.
            Assert.Equal(new[] { "GBP", "EUR" }, (await resources.GetCustomersAsync()).Select(c => c.Currency));
            Assert.Equal("OFF", (await resources.GetSuppliersAsync()).Single().Code);
            Assert.Equal(20m, (await resources.GetTaxCodesAsync()).First().Rate);
            Assert.Equal("N", (await resources.GetDivisionsAsync()).Single().Code);
            Assert.Equal("P1", (await resources.GetProjectsAsync()).Single().Code);
            Assert.Equal("LAB", (await resources.GetCostCategoriesAsync()).Single().Code);
            // The transaction schema was kept too: a capture can be made and checked offline.
            var expense = await Expense(resources, new TransactionService(), "R1");
            Assert.True(expense.IsValid());
            var state = new ApplicationStateService();
            Assert.Equal(Schema, state.CurrentSchema);
            // The seven visible menu entries match the seven supported transaction types of the
            // test schema.
            Assert.Equal(7, (await state.GetMenuStateAsync()).Count(m => m.Visible));
            Assert.Equal(7, (await new TransactionService().GetSupportedTransactionTypesAsync()).Count());
        }

        [Fact]
        public async Task UpsertAndUpload_PostsTheImageAndTheVerb_OrKeepsTheCapturePendingWithoutTheCloud()
        {
            var (resources, group) = await SelectCompany();
            var transactions = new TransactionService();
            var expense = await Expense(resources, transactions, "R1");

            Assert.Equal(TransactionState.Uploaded, (await transactions.UpsertAndUploadTransactionAsync(Auth, expense)).State);
            // The image is filed under the code of the chosen bank account (1200) and the posting
            // type, BankPayment.
            var artefact = Directory.GetFiles(DrivePath(group, "sageArtefacts", "bank", "1200", "BankPayment")).Single();
            // FF D8 is the JPEG start-of-image marker, so the stored artefact is a JPEG.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(artefact).Take(2));
            var verb = Rows(group, "_verbs", "verbRequest").Single();
            Assert.Equal("posttransaction", (string)verb["verb"]);
            Assert.Equal(expense.CorrelationId, (string)JObject.Parse((string)verb["payload"])["Id"]);

            CloudReachable(false);
            var offline = await Expense(resources, transactions, "R2");
            // Without the cloud the capture is kept as PendingUpload, listed after the uploaded
            // one.
            Assert.Equal(TransactionState.PendingUpload, (await transactions.UpsertAndUploadTransactionAsync(Auth, offline)).State);
            Assert.Equal(new[] { TransactionState.Uploaded, TransactionState.PendingUpload },
                (await transactions.GetAllTransactionsAsync()).Select(t => t.State));
        }

        [Fact]
        public async Task SynchronizeTransactions_AppliesTheVerbResponses_AndRetriesPendingUploads()
        {
            var (resources, group) = await SelectCompany();
            var transactions = new TransactionService();
            var accepted = (LedgerTransaction)await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R1"));
            var refused = (LedgerTransaction)await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R2"));
            CloudReachable(false);
            var pending = await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R3"));
            CloudReachable(true);
            Respond(group, accepted, "Success");
            Respond(group, refused, "Failure", "[{\"message\": \"Account closed\"}]");

            // With NETWORK_ACCESS set to "None" the synchronisation returns false. The variable is
            // process-wide, so it is cleared again before the second call.
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", "None");
            Assert.False(await transactions.SynchronizeTransactionsAsync(Auth));
            Environment.SetEnvironmentVariable("NETWORK_ACCESS", null);
            // The successful synchronisation applies both responses and uploads the pending R3,
            // which brings the verb requests to three.
            Assert.True(await transactions.SynchronizeTransactionsAsync(Auth));

            Assert.Equal(TransactionState.Completed, (await transactions.GetTransactionByIdAsync(accepted.Id)).State);
            var rejected = (LedgerTransaction)await transactions.GetTransactionByIdAsync(refused.Id);
            Assert.Equal((TransactionState.Rejected, "Account closed"), (rejected.State, rejected.Messages.Single().Message));
            Assert.Equal(TransactionState.Uploaded, (await transactions.GetTransactionByIdAsync(pending.Id)).State);
            Assert.Equal(3, Rows(group, "_verbs", "verbRequest").Length);
        }

        [Fact]
        public async Task Transactions_AreListedDeletedAndResubmitted()
        {
            var (resources, group) = await SelectCompany();
            var transactions = new TransactionService();
            var first = (LedgerTransaction)await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R1"));
            var second = (LedgerTransaction)await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R2"));
            Respond(group, first, "Success");
            Respond(group, second, "Failure");
            await transactions.SynchronizeTransactionsAsync(Auth);

            // Deleting the completed transaction returns true and leaves only the rejected one
            // stored.
            Assert.True(await transactions.DeleteTransactionAsync(first.Id));
            var rejected = (LedgerTransaction)await transactions.GetTransactionByIdAsync(second.Id);
            // Resetting the rejected transaction gives it a new CorrelationId but keeps its Id, so
            // the resubmission posts a third verb with the new amount of 15.
            rejected.ResetStateForReSubmission();
            rejected.Net = 15;
            Assert.Equal(TransactionState.Uploaded, (await transactions.UpsertAndUploadTransactionAsync(Auth, rejected)).State);

            var summary = (await transactions.GetAllTransactionsAsync()).Single();
            Assert.Equal(second.Id, summary.Id);
            var payloads = Rows(group, "_verbs", "verbRequest").Select(r => JObject.Parse((string)r["payload"])).ToList();
            Assert.Equal(new[] { first.CorrelationId, second.CorrelationId, rejected.CorrelationId }, payloads.Select(p => (string)p["Id"]));
            Assert.NotEqual(second.CorrelationId, rejected.CorrelationId);
            Assert.Equal(15, (double)payloads.Last()["NetAmount"]);
        }

        [Fact]
        public async Task RefreshResources_BringsTheDatasetsNewRecords()
        {
            var (resources, group) = await SelectCompany();
            // The new customer row is added after selection, so it only appears once the resources
            // are refreshed.
            AddRow(group, "customer", "customer", "cus-3", "NEW", "New Customer", "GBP", "true");

            Assert.True(await resources.RefreshResourcesAsync(Auth));

            Assert.Equal(new[] { "ACME", "EURO", "NEW" }, (await resources.GetCustomersAsync()).Select(c => c.Code));
        }

        // --- rules and error paths ---

        [Fact]
        public async Task GetCompanies_WithoutACompany_ThrowsNoCompaniesFound_AndOfflineWithoutACachedList()
        {
            AddCompany("No dataset", withDataset: false);

            // Only a company without a dataset exists, so the online call finds none; the offline
            // call below then has no cached list to fall back on.
            await Assert.ThrowsAsync<NoCompaniesFoundException>(() => new ResourceService().GetCompaniesAsync(Auth));
            CloudReachable(false);
            await Assert.ThrowsAsync<NoCachedCompaniesFoundException>(() => new ResourceService().GetCompaniesAsync(Auth));
        }

        [Fact]
        public async Task SelectCompany_NeedsTheCompanyListOfTheSameService()
        {
            AddCompany("Acme Ltd");
            var selection = (await new ResourceService().GetCompaniesAsync(Auth)).Single();

            // A selection taken from another service instance is refused as expired.
            await Assert.ThrowsAsync<BraviNor.Model.CompanySelectionExpiredException>(() => new ResourceService().SetSelectedCompanyAndRefreshResourcesAsync(Auth, selection));
        }

        [Fact]
        public async Task SelectCompany_WhoseDatasetFailsToSync_SelectsNothing()
        {
            var group = AddCompany("Acme Ltd");
            // Removing the account workbook makes the dataset sync fail.
            File.Delete(DrivePath(group, "sageData", "account.xlsx"));
            var resources = new ResourceService();
            var selection = (await resources.GetCompaniesAsync(Auth)).Single();

            // The sync failure arrives wrapped in an ApplicationException. No company is selected
            // afterwards, and all three services refuse work until one is.
            var ex = await Assert.ThrowsAsync<ApplicationException>(() => resources.SetSelectedCompanyAndRefreshResourcesAsync(Auth, selection));

            Assert.IsType<DataSynchronizationFailedException>(ex.InnerException);
            Assert.Null(resources.SelectedCompany);
            await Assert.ThrowsAsync<NoCompanySelectedException>(() => resources.GetCustomersAsync());
            await Assert.ThrowsAsync<NoCompanySelectedException>(() => new TransactionService().GetSupportedTransactionTypesAsync());
            await Assert.ThrowsAsync<NoCompanySelectedException>(() => new ApplicationStateService().GetMenuStateAsync());
        }

        [Fact]
        public async Task Resubmission_WhoseUploadFails_StaysPendingAndIsKept()
        {
            var (resources, group) = await SelectCompany();
            var transactions = new TransactionService();
            var posted = (LedgerTransaction)await transactions.UpsertAndUploadTransactionAsync(Auth, await Expense(resources, transactions, "R1"));
            Respond(group, posted, "Failure");
            await transactions.SynchronizeTransactionsAsync(Auth);
            var rejected = await transactions.GetTransactionByIdAsync(posted.Id);
            rejected.ResetStateForReSubmission();
            CloudReachable(false);

            // Offline, the resubmitted rejection stays PendingUpload and is stored under its
            // original Id.
            Assert.Equal(TransactionState.PendingUpload, (await transactions.UpsertAndUploadTransactionAsync(Auth, rejected)).State);
            Assert.Equal(TransactionState.PendingUpload, (await transactions.GetTransactionByIdAsync(posted.Id)).State);
        }
    }
}
