/*
 * Tests the repositories that keep the app's data on local storage through StorageHandler, with
 * the data folder provided by a LocalStorageTest base. The transaction file and the images are
 * stored encrypted. A new handler decrypts them with the file key held in the secure store, which
 * is why SecureDataRepository's DeleteAllValues keeps that key. Other tests cover which selects
 * return null for a missing file and which throw, the mapping of resource types to files, and
 * input checks done before anything is written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BraviNor.DataAccess;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;
using Xunit;
using ModelCompany = BraviNor.Model.Company;

namespace BraviNor.Tests.Part016
{
    [Collection("Local storage")]
    public class DataAccessTests : LocalStorageTest
    {
        /// <summary>
        /// A random group id gives each test its own company file names.
        /// </summary>
        private readonly ModelCompany _company = new ModelCompany(new ModelCompany.MicrosoftGroupIdentifier(Guid.NewGuid().ToString(), "Company A"));

        /// <summary>
        /// The helper builds a pending expense with image "image-1" and a net amount of 120.
        /// </summary>
        private ExpenseTransaction Expense(string details) =>
            new ExpenseTransaction(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), DateTime.UtcNow, TransactionState.PendingUpload,
                _company.Group, "image-1", null, null) { Details = details, Net = 120 };

        [Fact]
        public async Task DataRepository_KeepsACompanysTransactionsEncryptedAndDeletesOne()
        {
            var repository = new DataRepository(new StorageHandler());
            var expense = Expense("Taxi fare");
            var imageOnly = new ImageOnlyTransaction(Guid.NewGuid().ToString(), DateTime.UtcNow, TransactionState.Completed, _company.Group, "image-2", DateTime.UtcNow)
            {
                Supplier = new Supplier { Id = "sup-1", Code = "S1" }
            };

            Assert.True(await repository.SaveCompanyTransactionsAsync(_company, new TransactionBase[] { expense, imageOnly }));
            // Transactions are kept per company in a folder named after the group id.
            var atRest = File.ReadAllBytes(Path.Combine(DataFolder, "CaptureData_" + _company.Group.Id, "captureTransaction"));
            // The raw bytes, read as UTF-16 text, must not contain the expense details.
            Assert.DoesNotContain("Taxi fare", Encoding.Unicode.GetString(atRest));

            // A new handler reads the file key back from the key store.
            var read = (await new DataRepository(new StorageHandler()).SelectCompanyTransactionsAsync(_company)).ToList();
            // The list comes back in the saved order and with its concrete subclasses and nested
            // supplier intact.
            Assert.Equal("Taxi fare", Assert.IsType<ExpenseTransaction>(read[0]).Details);
            Assert.Equal(expense.CorrelationId, ((ExpenseTransaction)read[0]).CorrelationId);
            Assert.Equal("S1", Assert.IsType<ImageOnlyTransaction>(read[1]).Supplier.Code);

            // Saving replaces the company's whole list, so leaving the expense out deletes it.
            await repository.SaveCompanyTransactionsAsync(_company, read.Where(t => t.Id != expense.Id));
            Assert.Equal(new[] { imageOnly.Id }, (await repository.SelectCompanyTransactionsAsync(_company)).Select(t => t.Id));
        }

        [Fact]
        public async Task ImageRepository_SavesReadsAndDeletesACapturedImage()
        {
            var storage = new StorageHandler();
            var images = new ImageRepository(storage);
            var bytes = new byte[] { 0xFF, 0xD8, 1, 2, 3 };

            var saved = await images.SaveImageAsync(bytes);
            Assert.True(saved.Success);
            // The bytes on disk differ from the input, while reading the image returns the
            // original bytes.
            Assert.NotEqual(bytes, File.ReadAllBytes(Path.Combine(DataFolder, "CaptureImages", saved.FileName)));
            Assert.Equal(bytes, await images.ReadImageAsync(saved.FileName));

            var data = new DataRepository(storage);
            Assert.True(await data.DeleteFileAsync(saved.FileName));
            // A second delete of the same file returns false, and reading it afterwards throws.
            Assert.False(await data.DeleteFileAsync(saved.FileName));
            await Assert.ThrowsAsync<ApplicationException>(() => images.ReadImageAsync(saved.FileName));
        }

        [Fact]
        public async Task SecureDataRepository_KeepsSecureValuesAndDeletesThemAllButTheFileKey()
        {
            var secure = new SecureDataRepository();
            secure.UpsertValue(SecureDataKey.passcodehash, "hash");
            secure.UpsertValue(SecureDataKey.emailaddress, "user@example.com");
            secure.UpsertValue(SecureDataKey.termsagreedversion, "2");
            // Each call reads the count and writes it back plus one, so after two calls a reopened
            // repository reads 2.
            secure.SetPasscodeAttemptCount(secure.RetrievePasscodeAttemptCount() + 1);
            secure.SetPasscodeAttemptCount(secure.RetrievePasscodeAttemptCount() + 1);
            var image = await new ImageRepository(new StorageHandler()).SaveImageAsync(new byte[] { 7 });

            var reopened = new SecureDataRepository();
            Assert.Equal("hash", reopened.RetrieveValue(SecureDataKey.passcodehash));
            Assert.Equal("2", reopened.RetrieveValue(SecureDataKey.termsagreedversion));
            Assert.Equal(2, reopened.RetrievePasscodeAttemptCount());
            // The salt is 16 bytes long.
            Assert.Equal(16, reopened.RetrieveSalt().Length);

            reopened.DeleteValue(SecureDataKey.passcodehash);
            Assert.Null(reopened.RetrieveValue(SecureDataKey.passcodehash));
            Assert.Equal("user@example.com", reopened.RetrieveValue(SecureDataKey.emailaddress));

            reopened.DeleteAllValues();
            Assert.All(Enum.GetValues(typeof(SecureDataKey)).Cast<SecureDataKey>(), key => Assert.Null(reopened.RetrieveValue(key)));
            // DeleteAllValues clears every key and resets the attempt count to 0.
            Assert.Equal(0, reopened.RetrievePasscodeAttemptCount());
            // The file key survives, so files written before stay readable.
            Assert.Equal(new byte[] { 7 }, await new ImageRepository(new StorageHandler()).ReadImageAsync(image.FileName));
        }

        [Fact]
        public async Task DataRepository_MissingFilesGiveNullWhereTheSelectAllowsItAndFailOtherwise()
        {
            var repository = new DataRepository(new StorageHandler());

            // A missing file gives null for transactions, application state, companies and
            // metadata, while resources and the transaction schema throw ApplicationException.
            Assert.Null(await repository.SelectCompanyTransactionsAsync(_company));
            Assert.Null(await repository.SelectApplicationStateAsync());
            Assert.Null(await repository.SelectCompaniesAsync());
            Assert.Null(await repository.SelectResourceMetadataAsync(_company));
            await Assert.ThrowsAsync<ApplicationException>(() => repository.SelectCompanyResourcesAsync<Account>(_company));
            await Assert.ThrowsAsync<ApplicationException>(() => repository.SelectTransactionSchemaAsync(_company));
        }

        [Fact]
        public async Task DataRepository_KeepsReferenceListsPerTypeAndRefusesOtherTypes()
        {
            var repository = new DataRepository(new StorageHandler());
            await repository.SaveCompanyResourcesAsync(_company, new[] { new Account { Id = "acc-1", Code = "4000" } });
            await repository.SaveCompanyResourcesAsync(_company, new[] { new BankAccount { Id = "bank-1", Code = "1200", Type = BankAccount.BankAccountType.Cash } });

            Assert.Equal("4000", Assert.Single(await repository.SelectCompanyResourcesAsync<Account>(_company)).Code);
            Assert.Equal(BankAccount.BankAccountType.Cash, Assert.Single(await repository.SelectCompanyResourcesAsync<BankAccount>(_company)).Type);
            // Only resource types have file names; Setting is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => DataRepository.FileNameHelper.GetResourceFileName<Setting>());
        }

        [Fact]
        public async Task ImageRepository_RefusesAMissingImageOrName()
        {
            var images = new ImageRepository(new StorageHandler());

            // Null or empty bytes and a blank name are refused as ArgumentNullException.
            await Assert.ThrowsAsync<ArgumentNullException>(() => images.SaveImageAsync(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => images.SaveImageAsync(new byte[0]));
            await Assert.ThrowsAsync<ArgumentNullException>(() => images.ReadImageAsync(" "));
            // The image folder does not exist afterwards, so the checks run before anything is
            // written.
            Assert.False(Directory.Exists(Path.Combine(DataFolder, "CaptureImages")));
        }
    }
}
