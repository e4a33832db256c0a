using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.DataAccess.Remote;
using BraviNor.DataAccess.Remote.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.Exception;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Company;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static BraviNor.Common.ExtensionMethods.IEnumerableExtensions;

namespace BraviNor.Core.Common
{
    public class DatasetSynchronizer : IDatasetSynchronizer
    {
        // To ensure that only 1 synchronization is occurring at any given time
        private static SemaphoreSlim _syncLock = new SemaphoreSlim(1, 1);

        private IDataRepository _dataRepository;

        private IResourceServiceFacade _resourceService;

        private ITransactionRepository _transactionRepository;

        /// <summary>
        /// Constructs an instance 
        /// </summary>
        public DatasetSynchronizer()
          : this(new DataRepository(new StorageHandler()), new ResourceServiceFacade(), new TransactionRepository())
        {
        }

        public DatasetSynchronizer(IDataRepository dataRepository, IResourceServiceFacade resourceService, ITransactionRepository transactionRepository)
        {
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
            _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
            _transactionRepository = transactionRepository ?? throw new ArgumentNullException(nameof(transactionRepository));
        }

        ///<inheritdoc/>
        public async Task<bool> SynchronizeDatasetAsync(AuthenticationContext context, Company company)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (company == null) throw new ArgumentNullException(nameof(company));

            try
            {
                // The whole download and upload sequence holds the class-wide lock, so it never
                // overlaps a transactions-only sync in any instance.
                await PerformNonConcurrentSyncOperation(async () =>
                {
                    // create resource context for this company
                    var resourceContext = company.CreateResourceContext(context);

                    // get de-cached metadata for resources synced in last session
                    var cachedMetadata = await _dataRepository.SelectResourceMetadataAsync(company);

                    // is this the first sync for this company dataset
                    var isFirstSync = cachedMetadata == null || cachedMetadata.Any() == false;

                    // synchronize any company resources
                    IEnumerable<ResourceMetadata> updatedMetadata = null;
                    // The throttle is disposed only after every task using it has finished,
                    // because the WhenAll call is inside this block.
                    using (var throttlingSemaphore = new SemaphoreSlim(Constants.DataSynchronization.MaxConcurrentResourceSyncOperations))
                    {
                        var syncTasks = new List<Task<ResourceMetadata>>()
                        {
                            // do not await these tasks, synchronize all simultaneously
                            SynchronizeDatasetResourceAsync<Account>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<Account>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<BankAccount>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<BankAccount>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<CostCategory>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<CostCategory>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<Customer>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<Customer>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<Division>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<Division>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<Project>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<Project>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<Supplier>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<Supplier>(cachedMetadata)),
                            SynchronizeDatasetResourceAsync<TaxCode>(throttlingSemaphore, company, resourceContext, GetCachedSyncState<TaxCode>(cachedMetadata))
                        };

                        // we cannot sync the responses on a brand new dataset, skip if this is the first sync (no cached metadata)
                        if (!isFirstSync)
                        {
                            syncTasks.Add(SynchronizeTransactionResponsesAsync(company, resourceContext, GetCachedSyncState<VerbResponse>(cachedMetadata)));
                        }

                        // gather the resulting ResourceMetadata objects
                        var newMetadata = await Task.WhenAll(syncTasks);

                        // filter out any resources that did not report an updated sync state
                        updatedMetadata = newMetadata?.Where(metadata => metadata != null);
                    }
                    
                    // Metadata is saved before the schema download, so the resource sync states
                    // survive even if a later step throws.
                    if (updatedMetadata != null && updatedMetadata.Any())
                    {
                        // persist the updated metadata to device storage to sync the next time
                        await UpdatePersistedMetadata(company, updatedMetadata);
                    }
                    
                    // get the company transaction schema
                    var schema = await _resourceService.GetTransactionSchemaAsync(resourceContext);

                    // persist the schema for the transactions view
                    await _dataRepository.SaveTransactionSchemaAsync(company, schema);

                    // we cannot sync or upload transactions on a brand new dataset, skip if this is the first sync (no cached metadata)
                    if (!isFirstSync)
                    {
                        // attempt to sync and/or upload any pending transactions for this company
                        await AttemptToUploadPendingTransactionsAsync(resourceContext, company);
                    }
                });

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including argument errors raised inside the operation, is wrapped
                // in a single exception type for callers.
                throw new DataSynchronizationFailedException(e);
            }
        }

        ///<inheritdoc/>
        public async Task<bool> SynchronizeDatasetTransactionsAsync(AuthenticationContext authContext, Company company)
        {
            // make sure we are connected to the internet
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            if (authContext == null) throw new ArgumentNullException(nameof(authContext));
            if (company == null) throw new ArgumentNullException(nameof(company));

            try
            {
                await PerformNonConcurrentSyncOperation(async () =>
                {
                    // create resource context for this company
                    var resourceContext = company.CreateResourceContext(authContext);

                    // attempt to synchronize any transaction responses that may be available to the company
                    await AttemptToSynchronizeTransactionResponsesAsync(resourceContext, company);

                    // attempt to sync and/or upload any pending transactions for this company
                    await AttemptToUploadPendingTransactionsAsync(resourceContext, company);
                });

                return true;
            }
            catch (Exception e)
            {
                throw new DataSynchronizationFailedException(e);
            }
        }

        ///<inheritdoc/>
        public async Task<bool> TryUploadTransactionAsync(AuthenticationContext authContext, Company company, TransactionBase transaction)
        {
            if (authContext == null) throw new ArgumentNullException(nameof(authContext));
            if (company == null) throw new ArgumentNullException(nameof(company));
            if (transaction == null) throw new ArgumentNullException(nameof(transaction));

            try
            {
                // create resource context for this company
                var resourceContext = company.CreateResourceContext(authContext);

                // Anything that is not an ImageOnlyTransaction is cast to LedgerTransaction for
                // upload.
                bool uploaded;
                if (transaction is ImageOnlyTransaction)
                {
                    uploaded = await UploadImage(resourceContext, transaction as ImageOnlyTransaction);
                }
                else
                {
                    uploaded = await UploadTransaction(resourceContext, company, transaction as LedgerTransaction);
                }

                return uploaded;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private async Task<bool> AttemptToSynchronizeTransactionResponsesAsync(ResourceAuthenticationContext authContext, Company company)
        {
            try
            {
                // get previously cached metadata
                var cachedMetadata = await _dataRepository.SelectResourceMetadataAsync(company);

                // sync transaction responses from the service
                var resourceMetadata = await SynchronizeTransactionResponsesAsync(company, authContext, GetCachedSyncState<VerbResponse>(cachedMetadata));

                // if metadata was provided, update persisted metadata
                if (resourceMetadata != null)
                {
                    await UpdatePersistedMetadata(company, new List<ResourceMetadata>() { resourceMetadata });
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // see ITransactionRepository
        private async Task AttemptToUploadPendingTransactionsAsync(ResourceAuthenticationContext authContext, Company company)
        {
            if (authContext == null) throw new ArgumentNullException(nameof(authContext));
            if (company == null) throw new ArgumentNullException(nameof(company));

            try
            {
                var pendingTransactions = await _transactionRepository.GetPendingTransactionsAsync(company);

                if (pendingTransactions != null && pendingTransactions.Any())
                {
                    var updatedTransactions = new List<TransactionBase>();

                    foreach (var pendingTransaction in pendingTransactions)
                    {
                        // Each upload is awaited in turn, so transactions go to the service one at
                        // a time and in the repository's order.
                        var uploadSuccess = await TryUploadTransactionAsync(authContext, company, pendingTransaction);
                        if (uploadSuccess)
                        {
                            updatedTransactions.Add(pendingTransaction);
                        }
                    }

                    // Only transactions that uploaded successfully are written back with their new
                    // state. Failed ones stay pending for the next attempt.
                    if (updatedTransactions.Any())
                    {
                        await _transactionRepository.UpsertTransactionsAsync(company, updatedTransactions);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to upload pending transactions", e);
            }
        }
                
        /// <summary>
        /// Uploads the provided transaction to the resource service for processing
        /// </summary>
        /// <param name="authContext">The auth context for the company user</param>
        /// <param name="company">The company to synchronize</param>
        /// <param name="transaction">The transaction to upload and update</param>
        /// <returns>The result reported by the resource service for the upload</returns>
        private async Task<bool> UploadTransaction(ResourceAuthenticationContext authContext, Company company, LedgerTransaction transaction)
        {
            var receipt = await _resourceService.UploadCompanyTransactionAsync(authContext, transaction, company);

            // mark the provided transaction as uploaded
            if (receipt) transaction.SetStateAsUploaded();

            return receipt;
        }

        private async Task<bool> UploadImage(ResourceAuthenticationContext authContext, ImageOnlyTransaction transaction)
        {
            var receipt = await _resourceService.UploadCompanyImageAsync(authContext, transaction);

            // mark the provided transaction as completed
            if (receipt) transaction.SetStateAsCompleted(DateTime.UtcNow);

            return receipt;
        }
        
        /// <summary>
        /// Saves the provided ResourceMetadata to local device storage
        /// </summary>
        /// <param name="company">The company used as a storage container</param>
        /// <param name="updatedMetadata">A list of ResourceMetadata to save or update in local storage</param>
        /// <returns>True once the metadata has been saved</returns>
        async Task<bool> UpdatePersistedMetadata(Company company, IEnumerable<ResourceMetadata> updatedMetadata)
        {
            if (company == null) throw new ArgumentNullException(nameof(company));
            // An empty or null list is rejected, so callers check for content before calling.
            if (updatedMetadata == null || !updatedMetadata.Any()) throw new ArgumentException("No metadata provided", nameof(updatedMetadata));

            try
            {
                // distinct types of incoming metadata
                var newMetadata = updatedMetadata.Where(metadata => metadata != null).DistinctBy(metadata => metadata.Resource).ToList();

                // get currently persisted metadata
                var previouslyPersisted = await _dataRepository.SelectResourceMetadataAsync(company);

                // find previously persisted metadata not present within the newMetadata
                previouslyPersisted = previouslyPersisted?.DistinctBy(metadata => metadata.Resource).ToList();
                // Persisted entries whose resource type has no incoming replacement are appended,
                // so a resource that reported no new sync state keeps its old one. For example, if
                // Account and Project were saved before and only Account is updated now, the saved
                // list holds the new Account entry and the old Project entry.
                if (previouslyPersisted != null && previouslyPersisted.Any())
                {
                    // reconstitute complete list
                    newMetadata.AddRange(previouslyPersisted.Where(persisted =>
                        updatedMetadata.All(updated => updated.Resource != persisted.Resource)));
                }

                await _dataRepository.SaveResourceMetadataAsync(company, newMetadata);

                return true;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to update persisted metadata", e);
            }
        }

        private ResourceSyncState GetCachedSyncState<TResource>(IEnumerable<ResourceMetadata> cachedMetadata)
          where TResource : ResourceBase, new()
        {
            if (cachedMetadata == null)
                return null;

            // Only the first metadata entry mapped to the type is used, and a missing entry gives
            // a null state, which means a full initial download.
            return cachedMetadata.FirstOrDefault(md => md.IsMappedToType<TResource>())?.SyncState;
        }

        private async Task<ResourceMetadata> SynchronizeDatasetResourceAsync<TResource>(
              SemaphoreSlim semaphore
            , Company company
            , ResourceAuthenticationContext context
            , ResourceSyncState syncState
          ) where TResource : ResourceBase, new()
        {
            try
            {
                // The shared semaphore allows at most three resource downloads at once, while the
                // remaining tasks wait here.
                await semaphore.WaitAsync();

                // get resource set for this resource type
                var resourceSet = await _resourceService.GetResourcesAsync<TResource>(context, syncState);

                // A non-empty set is saved before its sync state is returned, so the next sync
                // only resumes from a state whose resources are already stored.
                if (!resourceSet.IsEmpty)
                {
                    // upsert resources
                    var result = await _dataRepository.SaveCompanyResourcesAsync(company, resourceSet.Resources);
                    if (!result)
                        throw new ApplicationException("Company resources were not upserted");

                    return ResourceMetadata.FromResource<TResource>(resourceSet.SyncState);
                }
                else if (syncState == null)  // if this was our first sync, we must received a valid resource set
                {
                    throw new ApplicationException("ResourceSet was empty on initial sync");
                }

                // Null means "no new sync state" and is filtered out by the caller, so the cached
                // state for this type stays as it was.
                return null;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to synchronize dataset resource : " + typeof(TResource).Name, e);
            }
            finally
            {
                semaphore.Release();
            }
        }

        private async Task<ResourceMetadata> SynchronizeTransactionResponsesAsync(Company company, ResourceAuthenticationContext context, ResourceSyncState verbResponseSyncState)
        {
            try
            {
                // get all transaction at the uploaded state (non-responses)
                var transactions = await _dataRepository.SelectCompanyTransactionsAsync(company);
                var uploadedTransactions = GetAllTransactionsAtUploadedState(transactions);
                if (uploadedTransactions == null || !uploadedTransactions.Any())
                {
                    // if the state is lost and the transaction cache is cleared, verbResponse resources will grow infinitely
                    return verbResponseSyncState == null ? null : ResourceMetadata.FromResource<VerbResponse>(verbResponseSyncState);
                }

                var verbResponseSet = await _resourceService.GetResourcesAsync<VerbResponse>(context, verbResponseSyncState);

                if (verbResponseSet != null && verbResponseSet.Resources != null && verbResponseSet.Resources.Any())
                {
                    var transactionsUpdated = false;
                    // Each uploaded transaction is changed in place, so saving the full
                    // transaction list afterwards persists the new states together with every
                    // untouched transaction.
                    uploadedTransactions.ForEach(uploadedTransaction =>
                    {
                        // find matching response to the current state
                        var matchingResponse = GetMatchingResponse(uploadedTransaction, verbResponseSet.Resources);
                        if (TryUpdateTransactionState(uploadedTransaction, matchingResponse))
                        {
                            transactionsUpdated = true;
                        }                        
                    });

                    // save updated transactions
                    if (transactionsUpdated)
                    {
                        await _dataRepository.SaveCompanyTransactionsAsync(company, transactions);
                    }
                }

                // This state is returned even when no responses matched, so the next sync
                // continues after the responses already read.
                return ResourceMetadata.FromResource<VerbResponse>(verbResponseSet.SyncState);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to synchronize transaction responses", e);
            }
        }

        private VerbResponse GetMatchingResponse(LedgerTransaction uploadedTransaction, IEnumerable<VerbResponse> potentialResponses)
        {
            if (uploadedTransaction == null)
                throw new ArgumentNullException(nameof(uploadedTransaction));

            // Responses are matched per transaction, and any failure outranks a success. Among
            // failures, the primary response for the transaction is chosen if one exists,
            // otherwise the first failure.
            var matchingResponses = potentialResponses?.Where(response => response.IsResponseForTransaction(uploadedTransaction));
            if (!matchingResponses.Any())
            {
                return null;
            }

            // check for failures matching the current state
            var failures = matchingResponses.Where(response => response.State == VerbResponse.VerbResponseState.Failure);
            if (failures != null && failures.Any())
            {
                // prefer primary response if found
                return failures.FirstOrDefault(failure => failure.IsPrimaryResponseForTransaction(uploadedTransaction)) ?? failures.First();
            }

            // otherwise prefer successes
            return matchingResponses.FirstOrDefault(response => response.State == VerbResponse.VerbResponseState.Success);
        }

        private IEnumerable<LedgerTransaction> GetAllTransactionsAtUploadedState(IEnumerable<TransactionBase> transactions)
        {
            if (transactions == null)
                return null;

            // Only ledger transactions at the uploaded state wait for verb responses.
            return transactions.Where(txn =>
                txn.State == TransactionState.Uploaded
                && txn is LedgerTransaction).Cast<LedgerTransaction>();
        }

        private bool TryUpdateTransactionState(LedgerTransaction transaction, VerbResponse matchingResponse)
        {
            try
            {
                if (matchingResponse != null)
                {
                    // A response with no state, or with a state that is neither success nor
                    // failure, leaves the transaction unchanged and reports false.
                    if (matchingResponse.State.HasValue)
                    {
                        // map state
                        if (matchingResponse.State == VerbResponse.VerbResponseState.Success)
                        {
                            transaction.SetStateAsCompleted(matchingResponse);
                            return true;
                        }

                        if (matchingResponse.State == VerbResponse.VerbResponseState.Failure)
                        {
                            transaction.SetStateAsRejected(matchingResponse.Messages);
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // if exceptions are occuring here, data or code will have to clean up transactions with bad/older schemas
            }

            return false;
        }

        /// <summary>
        /// Lock that ensures only one synchronization transaction occurs at a time
        /// </summary>
        /// <param name="syncOperation">Async method to execute</param>
        private async Task PerformNonConcurrentSyncOperation(Func<Task> syncOperation)
        {
            // The lock is released in finally, so a failed operation does not block later syncs.
            await _syncLock.WaitAsync();
            try
            {
                await syncOperation();
            }
            finally
            {
                _syncLock.Release();
            }
        }
    }
}
