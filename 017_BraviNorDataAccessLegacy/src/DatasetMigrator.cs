using BraviNor.DataAccess.Interfaces;
using BraviNor.DataAccess.Legacy.Interfaces;
using BraviNor.DataAccess.Legacy.Model;
using BraviNor.DataAccess.Legacy.Transaction;
using BraviNor.Model.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static BraviNor.DataAccess.Legacy.Constants.LegacyStorageMetadata;

namespace BraviNor.DataAccess.Legacy
{
    /// <summary>
    /// Moves the previous version's stored activities into the current model: each company's
    /// transactions gain the translated items, their images are copied to where the image
    /// repository reads them, and the legacy file is removed once every company's save succeeded.
    /// </summary>
    public class DatasetMigrator : IDatasetMigrator
    {
        private readonly IStorageHandler _storageHandler;
        private readonly IDataRepository _dataRepository;
        private readonly ITransactionReader _transactionReader;
        private readonly ITransactionParser _transactionParser;

        public DatasetMigrator()
            : this(new StorageHandler()) { }

        private DatasetMigrator(IStorageHandler storageHandler)
            : this(storageHandler, new DataRepository(storageHandler), new TransactionReader(storageHandler), new TransactionParser()) { }

        public DatasetMigrator(IStorageHandler storageHandler, IDataRepository dataRepository, ITransactionReader transactionReader, ITransactionParser transactionParser)
        {
            _storageHandler = storageHandler ?? throw new ArgumentNullException(nameof(storageHandler));
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
            _transactionReader = transactionReader ?? throw new ArgumentNullException(nameof(transactionReader));
            _transactionParser = transactionParser ?? throw new ArgumentNullException(nameof(transactionParser));
        }

        /// <summary>
        /// Empty when there is no legacy file. A company whose save fails gives failed results for
        /// its transactions, and the legacy file is then kept.
        /// </summary>
        public async Task<IEnumerable<TransactionMigrationResult>> AttemptToMigrateLegacyTransactionsAsync()
        {
            var results = new List<TransactionMigrationResult>();
            foreach (var transactionSet in await _transactionReader.ReadTransactionsAsync())
            {
                var transactions = await _transactionParser.ExtractFromJsonAsync(transactionSet.LegacyTransactionJson);
                foreach (var companyTransactions in transactions.GroupBy(transaction => transaction.GroupIdentifier))
                {
                    try
                    {
                        foreach (var transaction in companyTransactions)
                        {
                            await CopyLegacyImageAsync(transaction);
                        }

                        var existing = await _dataRepository.SelectCompanyTransactionsAsync(companyTransactions.Key) ?? Enumerable.Empty<TransactionBase>();
                        await _dataRepository.SaveCompanyTransactionsAsync(companyTransactions.Key, existing.Concat(companyTransactions).ToList());
                        results.AddRange(companyTransactions.Select(transaction => new TransactionMigrationResult(transaction)));
                    }
                    catch (Exception ex)
                    {
                        results.AddRange(companyTransactions.Select(transaction => new TransactionMigrationResult(transaction, ex)));
                    }
                }
            }

            if (results.All(result => result.Success))
            {
                await _transactionReader.AttemptToDeleteTransactionFileAsync();
            }

            return results;
        }

        /// <summary>
        /// The previous version kept each image beside the activity file, named by the activity ID
        /// that the translators keep as the image file name; the image repository reads images by
        /// that name from the capture image folder. A missing legacy image is skipped.
        /// </summary>
        private async Task CopyLegacyImageAsync(TransactionBase transaction)
        {
            var imageBytes = await _storageHandler.LoadImage(TransactionFile.FolderName, null, transaction.ImageFileName);
            if (imageBytes != null)
            {
                if (!await _storageHandler.WriteBytesToFile(RepositoryBase.FolderName.CaptureImages, transaction.ImageFileName, imageBytes))
                {
                    throw new InvalidOperationException("Image bytes were not written");
                }
            }
        }
    }
}
