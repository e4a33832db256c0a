/*
 * Runs transaction operations against the company currently selected in application state. Every
 * public operation resolves that company through GetSelectedCompany, then hands off to the
 * transaction repository, data repository, schema provider or dataset synchronizer. Argument
 * checks run before each try block and throw directly. Failures inside the try are wrapped in an
 * ApplicationException that keeps the original as its inner exception. An upsert follows a fixed
 * order: company match, state check, validation, upload attempt (which may move a New transaction
 * to PendingUpload), image save, then repository upsert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraviNor.Core.Common;
using BraviNor.Core.Interfaces;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.DataSet;
using BraviNor.Model.Exception;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction;
using BraviNor.Model.Transaction.Validation;

namespace BraviNor.Core
{
    public class TransactionService : ITransactionService
    {
        /// <summary>
        /// Builds the concrete default dependencies and passes them to the injecting constructor;
        /// ResourceService fills the state-provider slot.
        /// </summary>
        public TransactionService()
            : this(
                  new ResourceService(),
                  new SchemaProvider(),
                  new DataRepository(new StorageHandler()),
                  new TransactionRepository(),
                  new DatasetSynchronizer()
                )
        { }

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException naming it, so
        /// the methods below use the fields without further checks.
        /// </summary>
        public TransactionService(
            IApplicationStateProvider stateProvider,
            ISchemaProvider schemaProvider,
            IDataRepository dataRepository,
            ITransactionRepository transactionRepository,
            IDatasetSynchronizer datasetSynchronizer)
        {
            _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));
            _schemaProvider = schemaProvider ?? throw new ArgumentNullException(nameof(schemaProvider));
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
            _transactionRepository = transactionRepository ?? throw new ArgumentNullException(nameof(transactionRepository));
            _datasetSynchronizer = datasetSynchronizer ?? throw new ArgumentNullException(nameof(datasetSynchronizer));
        }

        public async Task<TTransaction> CreateNewTransactionAsync<TTransaction>(byte[] imageBytes)
            where TTransaction : TransactionBase
        {
            // An empty array is rejected just like null: Length == default compares against 0, and
            // both cases report ArgumentNullException.
            if (imageBytes is null || imageBytes.Length == default) throw new ArgumentNullException(nameof(imageBytes));

            // Any failure here, including NoCompanySelectedException, reaches the caller as an
            // ApplicationException whose message names the requested transaction type.
            try
            {
                Company selectedCompany = GetSelectedCompany();

                return await _transactionRepository.BuildNewTransactionAsync<TTransaction>(selectedCompany, imageBytes);
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to create transaction: '{typeof(TTransaction).Name}'", ex);
            }
        }

        public async Task<TransactionBase> GetTransactionByIdAsync(string transactionId)
        {
            // Whitespace-only ids are rejected before any lookup. The id is passed on untrimmed
            // here, unlike in DeleteTransactionAsync.
            if (string.IsNullOrWhiteSpace(transactionId)) throw new ArgumentNullException(nameof(transactionId));

            try
            {
                Company selectedCompany = GetSelectedCompany();

                return await _transactionRepository.GetTransactionByIdAsync(selectedCompany, transactionId);
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to retrieve transaction", ex);
            }
        }

        public async Task<bool> DeleteTransactionAsync(string transactionId)
        {
            if (string.IsNullOrWhiteSpace(transactionId)) throw new ArgumentNullException(nameof(transactionId));

            try
            {
                Company selectedCompany = GetSelectedCompany();

                // The raw company list is read through the data repository because this same list
                // is edited and written back below. A null result leaves transactions null, which
                // falls through to not-found.
                var transactions = (await _dataRepository.SelectCompanyTransactionsAsync(selectedCompany))?.ToList();
                // Only the argument is trimmed, so " abc " matches a stored "abc", while stored
                // ids are compared as they are.
                var transaction = transactions?.FirstOrDefault(txn => txn.Id == transactionId.Trim());

                // Thrown inside the try, so the caller receives it as the inner exception of an
                // ApplicationException; the same applies to the state check below.
                if (transaction is null) throw new TransactionNotFoundException(transactionId);

                if (!transaction.CanBeDeleted()) throw new InvalidOperationException($"Transaction cannot be deleted at state '{transaction.State}'");

                // This only changes the in-memory list; nothing is persisted until the save call.
                transactions.Remove(transaction);

                // If the save reports false, the image stays and the method returns false.
                if (await _dataRepository.SaveCompanyTransactionsAsync(selectedCompany, transactions))
                {
                    // Runs only after the shortened list is persisted, so a failed save never
                    // leaves a stored entry whose image file has been removed.
                    if (transaction.ImageSaved)
                    {
                        await _dataRepository.DeleteFileAsync(transaction.ImageFileName); // delete only if the list file was saved!
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to delete transaction", ex);
            }
        }

        public async Task<IEnumerable<TransactionSummary>> GetAllTransactionsAsync()
        {
            try
            {
                Company selectedCompany = GetSelectedCompany();

                var transactions = await _transactionRepository.GetAllTransactionsAsync(selectedCompany);

                // A null or empty result becomes an empty list rather than null. Otherwise ToList
                // builds every summary here, so an exception from BuildSummary is raised inside
                // the try and wrapped.
                return
                    (transactions is null || !transactions.Any())
                    ? new List<TransactionSummary>()
                    : transactions.Select(transaction => transaction.BuildSummary(selectedCompany)).ToList();
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to retrieve transactions", ex);
            }
        }

        public async Task<IEnumerable<TransactionType>> GetSupportedTransactionTypesAsync()
        {
            // Called outside the try, so NoCompanySelectedException propagates unwrapped here,
            // unlike in the other public methods.
            Company selectedCompany = GetSelectedCompany();

            try
            {
                var schema = await _schemaProvider.GetSchemaAsync(selectedCompany);
                var transactionTypes = GetSupportedTransactionTypes(schema);

                // This exception is itself caught below and wrapped again. The caller sees "Failed
                // to determine supported transaction types" with this message as the inner
                // exception.
                if (transactionTypes is null || !transactionTypes.Any()) throw new ApplicationException($"Schema does not support any transaction types : '{selectedCompany?.SchemaName}'");

                // The Where/Select query is returned without materialising, so it reruns against
                // the schema on each enumeration by the caller, outside this try block.
                return transactionTypes;
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to determine supported transaction types", ex);
            }
        }

        public async Task<bool> SynchronizeTransactionsAsync(AuthenticationContext authContext)
        {
            if (authContext is null) throw new ArgumentNullException(nameof(authContext));

            try
            {
                Company selectedCompany = GetSelectedCompany();

                // The synchronizer's boolean result is returned unchanged.
                return await _datasetSynchronizer.SynchronizeDatasetTransactionsAsync(authContext, selectedCompany);
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to synchronise remote resources", ex);
            }
        }

        public async Task<TransactionBase> UpsertAndUploadTransactionAsync(AuthenticationContext authContext, TransactionBase transaction)
        {
            if (authContext is null) throw new ArgumentNullException(nameof(authContext));

            if (transaction is null) throw new ArgumentNullException(nameof(transaction));

            Company selectedCompany;

            try
            {
                selectedCompany = GetSelectedCompany();

                // Compares the transaction's group identifier id with the selected company's id,
                // which blocks storing a transaction under a company it does not belong to.
                if (transaction.GroupIdentifier.Id != selectedCompany.Id)
                    throw new InvalidOperationException($"Transaction is Not associated with the currently selected company");

                // Only New, PendingUpload or Uploaded transactions may be upserted.
                if (!IsStateValidForUpsert(transaction))
                    throw new InvalidOperationException($"Transaction state is invalid for upsert : '{transaction.State}'");

                // Validation runs before any upload, so an invalid transaction is neither uploaded
                // nor stored; the ValidationException carries the results and ends up as the inner
                // exception.
                var validationResults = transaction.Validate();

                if (!validationResults.IsValid) throw new ValidationException(validationResults);

                // attempt to upload transaction, and explicity set its state as pending should it fail...
                await TryUploadTransactionAsync(authContext, selectedCompany, transaction);

                // save transaction image if it has not yet been saved...
                if (!transaction.ImageSaved) await transaction.SaveImageAsync();

                // The boolean from the upload attempt is ignored. A failed upload still stores and
                // returns the transaction, in PendingUpload if it was New, because the state
                // change happens before this upsert.
                await _transactionRepository.UpsertTransactionAsync(selectedCompany, transaction);

                // Returns the same instance that was passed in, now possibly carrying a changed
                // state.
                return transaction;
            }
            catch (Exception er)
            {
                throw new ApplicationException("Failed to upsert transaction", er);
            }
        }

        /// <summary>
        /// The selection is read on every call rather than cached, so a change of company in
        /// application state applies to the next operation.
        /// </summary>
        private Company GetSelectedCompany() => _stateProvider.SelectedCompany ?? throw new NoCompanySelectedException();

        private IEnumerable<TransactionType> GetSupportedTransactionTypes(RegionalSchema schema)
        {
            // Only visible schema entries count. For example, a schema with three transactions,
            // one hidden, yields two types.
            return schema.Transactions.Where(txn => txn.Visible).Select(txn => txn.Type);
        }

        private async Task<bool> TryUploadTransactionAsync<TTransaction>(AuthenticationContext authContext, Company company, TTransaction transaction)
            where TTransaction : TransactionBase
        {
            bool uploaded = await _datasetSynchronizer.TryUploadTransactionAsync(authContext, company, transaction);

            // Only a new capture is moved to pending after a failed upload; a resubmitted
            // (PendingUpload) or already Uploaded transaction keeps its state.
            if (!uploaded && transaction.State == TransactionState.New)
            {
                // A failed upload of a New transaction leaves it PendingUpload, which
                // IsStateValidForUpsert still accepts, so it can be resubmitted later.
                transaction.SetStateAsPendingUpload();
            }

            return uploaded;
        }

        private bool IsStateValidForUpsert(TransactionBase transaction)
        {
            // A linear Contains over the three-element list built by _ValidUpsertStates.
            return _ValidUpsertStates.Value.Contains(transaction.State);
        }

        /// <summary>
        /// Static and lazy: one list is built on first access and shared by all instances. Lazy's
        /// default mode builds it at most once even under concurrent first use.
        /// </summary>
        private static readonly Lazy<IEnumerable<TransactionState>> _ValidUpsertStates =
            new Lazy<IEnumerable<TransactionState>>(() => new List<TransactionState>
            { TransactionState.New, TransactionState.PendingUpload, TransactionState.Uploaded }
            );

        /// <summary>
        /// Assigned once in the constructor and never null afterwards.
        /// </summary>
        private readonly IApplicationStateProvider _stateProvider;
        private readonly ISchemaProvider _schemaProvider;
        private readonly IDataRepository _dataRepository;
        private readonly ITransactionRepository _transactionRepository;
        private readonly IDatasetSynchronizer _datasetSynchronizer;
    }
}
