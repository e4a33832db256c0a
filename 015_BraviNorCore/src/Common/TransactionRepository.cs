/*
 * Stores and loads a company's transactions through a data repository, and prepares each loaded or
 * newly built transaction before returning it. Every read loads the company's full transaction
 * list and optionally filters it. It then initializes each result with its type-specific schema
 * from the schema provider plus the company-wide schema, and attaches the image repository. Writes
 * load the same full list, replace entries with a matching Id or append new ones, and save the
 * whole list back. Public methods validate arguments first and wrap any failure inside their try
 * block in an ApplicationException whose inner exception is the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.Core.Interfaces;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.DataAccess.Interfaces;
using BraviNor.Model.Exception;
using static BraviNor.Model.Schema.RegionalSchema;
using BraviNor.Model.Transaction;
using Transaction = BraviNor.Model.Schema.RegionalSchema.Transaction;

namespace BraviNor.Core.Common
{
    public partial class TransactionRepository : ITransactionRepository
    {
        private readonly IDataRepository _dataRepository;
        private readonly ISchemaProvider _schemaProvider;
        private readonly IImageRepository _imageRepository;

        /// <summary>
        /// Each of the data and image repositories gets its own StorageHandler instance.
        /// </summary>
        public TransactionRepository()
            : this(new DataRepository(new StorageHandler()), new SchemaProvider(), new ImageRepository(new StorageHandler()))
        {
        }

        public TransactionRepository(IDataRepository dataRepository, ISchemaProvider schemaProvider, IImageRepository imageRepository)
        {
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
            _schemaProvider = schemaProvider ?? throw new ArgumentNullException(nameof(schemaProvider));
            _imageRepository = imageRepository ?? throw new ArgumentNullException(nameof(imageRepository));
        }

        public async Task<IEnumerable<TransactionBase>> GetAllTransactionsAsync(Company company)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            try
            {
                // A null filter returns every stored transaction, each initialized.
                return await GetAllTransactionsAsync(company, null);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to retrieve company transactions", ex);
            }
        }

        public async Task<IEnumerable<TransactionBase>> GetPendingTransactionsAsync(Company company)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            try
            {
                // The filter runs before initialization, so only pending transactions are
                // initialized.
                return await GetAllTransactionsAsync(company, (transactions) =>
                    transactions.Where(txn => txn.State == TransactionState.PendingUpload));
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to retrieve pending transactions", ex);
            }
        }

        public async Task<TransactionBase> GetTransactionByIdAsync(Company company, string transactionId)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }
            if (String.IsNullOrWhiteSpace(transactionId))
            {
                throw new ArgumentNullException(nameof(transactionId));
            }

            try
            {
                // The argument is trimmed but stored ids are not, so " 42 " matches a stored "42"
                // and not a stored " 42 ". The not-found exception is thrown inside the try, so
                // callers receive it as the inner exception of an ApplicationException.
                return (await GetAllTransactionsAsync(company, (transactions) => transactions
                    .Where(txn => txn.Id == transactionId.Trim())))
                        .FirstOrDefault() ??
                    throw new TransactionNotFoundException(transactionId);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to retrieve transaction", ex);
            }
        }

        public async Task<TTransaction> BuildNewTransactionAsync<TTransaction>(Company company, byte[] imageBytes)
            where TTransaction : TransactionBase
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }
            // An empty array is rejected with the same exception as null.
            if (imageBytes == null || imageBytes.Length <= 0)
            {
                throw new ArgumentNullException(nameof(imageBytes));
            }

            try
            {
                // The new transaction is checked against the region before being initialized, so
                // an unsupported type never touches the schema-loading path.
                var transaction = CreateNewTransaction<TTransaction>(company, imageBytes);

                if (!await IsTransactionSupportedByRegion(company, transaction))
                {
                    throw new ApplicationException("Transaction type not supported in region '" + company.SchemaName + "'");
                }

                await InitializeTransaction(company, transaction);

                return transaction;
            }
            catch (Exception ex)
            {
                // Both the region rejection above and a type missing from the regional schema end
                // up wrapped here, one level deeper.
                throw new ApplicationException("Failed to build new transaction: '" + typeof(TTransaction).Name + "'", ex);
            }
        }

        public async Task<bool> UpsertTransactionAsync(Company company, TransactionBase transaction)
        {
            // Delegates to the batch path, so the same validation and merge apply to a single
            // transaction.
            return await UpsertTransactionsAsync(company, new List<TransactionBase>() { transaction });
        }

        public async Task<bool> UpsertTransactionsAsync(Company company, IEnumerable<TransactionBase> transactions)
        {
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }
            // An empty sequence throws ArgumentNullException, not a no-op.
            if (transactions == null || !transactions.Any())
            {
                throw new ArgumentNullException(nameof(transactions));
            }
            // Every incoming transaction must report its image as saved before anything is loaded
            // or written.
            if (transactions.Any(txn => !txn.ImageSaved))
            {
                throw new ArgumentException("Images must be saved for all transactions", nameof(transactions));
            }

            try
            {
                // A null result from storage is treated as no stored transactions.
                var companyTransactions = (await _dataRepository.SelectCompanyTransactionsAsync(company))?
                    .ToList() ?? new List<TransactionBase>();

                // Merge by Id: stored [A, B] with incoming [B', C] becomes [A, B', C]. Two
                // incoming items with the same Id leave only the later one, because the first is
                // appended and then found by the second.
                foreach (var transaction in transactions)
                {
                    var existingTransactionIndex = companyTransactions
                        .FindIndex(txn => txn.Id == transaction.Id);

                    if (existingTransactionIndex >= 0)
                    {
                        companyTransactions[existingTransactionIndex] = transaction;
                    }
                    else
                    {
                        companyTransactions.Add(transaction);
                    }
                }

                // The whole merged list is written back in one call, not just the changed items.
                await _dataRepository.SaveCompanyTransactionsAsync(company, companyTransactions);

                // Success is signalled only by true; any failure surfaces as an exception instead
                // of false.
                return true;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Transaction save operation failed", ex);
            }
        }

        /// <summary>
        /// Shared read path: load, optional filter, then initialize whatever remains.
        /// </summary>
        private async Task<IEnumerable<TransactionBase>> GetAllTransactionsAsync(Company company,
            Func<IEnumerable<TransactionBase>, IEnumerable<TransactionBase>> applyFilter)
        {
            var transactions = await _dataRepository.SelectCompanyTransactionsAsync(company) ??
                new List<TransactionBase>();

            if (applyFilter != null)
            {
                transactions = applyFilter(transactions);
            }

            // Initialization is skipped when nothing is left, so an empty result never loads
            // schemas.
            if (transactions?.Any() == true)
            {
                await InitializeTransactions(company, transactions);
            }

            return transactions;
        }

        private async Task<bool> InitializeTransaction(Company company, TransactionBase transaction)
        {
            return await InitializeTransactions(company, new List<TransactionBase>() { transaction });
        }

        private async Task<bool> InitializeTransactions(Company company, IEnumerable<TransactionBase> transactions)
        {
            // An empty sequence throws here.
            if (transactions?.Any() == false)
            {
                throw new ArgumentNullException(nameof(transactions));
            }

            // The company-wide schema is loaded once per batch, while the type-specific schema is
            // fetched for each transaction in turn.
            var globalSchema = await _dataRepository.SelectTransactionSchemaAsync(company);

            foreach (var transaction in transactions)
            {
                var transactionSchema = await _schemaProvider.GetTransactionSchemaAsync(
                    company, transaction.Type);

                // Initialization and image-repository attachment mutate the transaction objects
                // themselves, which are the same objects returned to the caller.
                transaction.Initialize(transactionSchema, globalSchema);
                transaction.SetImageRepository(_imageRepository);
            }

            return true;
        }

        private async Task<bool> IsTransactionSupportedByRegion(Company company, TransactionBase transaction)
        {
            var regionalSchema = await _schemaProvider.GetSchemaAsync(company);
            // First throws if the regional schema lists no entry for this type; the region's
            // Visible flag decides support.
            var regionalTransaction = regionalSchema.Transactions.First(txn => txn.Type == transaction.Type);

            return regionalTransaction.Visible;
        }
    }
}
