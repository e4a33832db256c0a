/*
 * Reads resources from a remote service and uploads transactions and their images to it. Every
 * public method builds a fresh service client from the caller's authentication context. Requests
 * come from the request builder, and the translators convert between the remote and local models.
 * Resource sets are read only when the caller's sync state is missing or older than the remote
 * metadata's last-modified time. Uploads first check that the context, transaction and company
 * share one group id. They then send the image artefact, followed by one or two verb requests
 * carrying the serialized transaction. Most failures are wrapped in ApplicationException, while
 * upload paths let service and HTTP failures through.
 */
using Newtonsoft.Json;
using BraviNor.Common.Services;
using BraviNor.DataAccess.Remote.Interfaces;
using BraviNor.DataAccess.Remote.Model;
using BraviNor.DataAccess.Remote.Resource;
using BraviNor.DataAccess.Remote.Resource.Interfaces;
using BraviNor.DataAccess.Remote.Resource.Translators;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Exceptions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RemoteModel = RalreTia.Services.Resource.Model;
using RemoteMetaData = RalreTia.Services.Resource.Model.MetaData;

namespace BraviNor.DataAccess.Remote
{
    /// <summary>
    /// Holds no per-call state beyond its five collaborators, so one instance can serve several
    /// authentication contexts; each call builds its own service client.
    /// </summary>
    public class ResourceServiceFacade : IResourceServiceFacade
    {
        /// <summary>
        /// Collaborators are set once in the constructor and never reassigned afterwards.
        /// </summary>
        private IServiceClientFactory _serviceClientFactory;
        private IResourceRequestBuilder _requestBuilder;
        private IResourceTranslator _resourceTranslator;
        private ITransactionTranslator _transactionTranslator;
        private IImageProcessor _imageProcessor;

        /// <summary>
        /// Wires the concrete default implementations of every collaborator; tests or hosts can
        /// pass their own through the other constructor.
        /// </summary>
        public ResourceServiceFacade() : this(new ServiceClientFactory(), new ResourceRequestBuilder(),
            new ResourceTranslator(), new TransactionTranslator(), new ImageProcessor()) {}

        /// <summary>
        /// Fails fast with ArgumentNullException for any null collaborator, so no later method
        /// needs its own null checks on these fields.
        /// </summary>
        public ResourceServiceFacade(
            IServiceClientFactory serviceClientFactory,
            IResourceRequestBuilder requestBuilder,
            IResourceTranslator resourceTranslator,
            ITransactionTranslator transactionTranslator,
            IImageProcessor imageProcessor)
        {
            _serviceClientFactory = serviceClientFactory ?? throw new ArgumentNullException(nameof(serviceClientFactory));
            _requestBuilder = requestBuilder ?? throw new ArgumentNullException(nameof(requestBuilder));
            _resourceTranslator = resourceTranslator ?? throw new ArgumentNullException(nameof(resourceTranslator));
            _transactionTranslator = transactionTranslator ?? throw new ArgumentNullException(nameof(transactionTranslator));
            _imageProcessor = imageProcessor ?? throw new ArgumentNullException(nameof(imageProcessor));
        }

        /// <summary>
        /// Maps each supported local model to its remote resource type and remote metadata type,
        /// then delegates to GetResourceSetAsync. The `as` cast succeeds because TModel equals the
        /// branch's model type. For example, TModel = TaxCode reads RemoteModel.Tax with
        /// RemoteMetaData.Tax. Adding a model type means adding a branch here, or the call falls
        /// through to the ArgumentException.
        /// </summary>
        public async Task<ResourceSet<TModel>> GetResourcesAsync<TModel>(ResourceAuthenticationContext authContext,
            ResourceSyncState syncState) 
            where TModel : ResourceBase, new()
        {
            if (typeof(TModel) == typeof(BraviNor.Model.Resource.Account))
            {
                return await this.GetResourceSetAsync<BraviNor.Model.Resource.Account, RemoteModel.Account, RemoteMetaData.Account>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BankAccount))
            {
                return await GetResourceSetAsync<BankAccount, RemoteModel.Bank, RemoteMetaData.Bank>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(CostCategory))
            {
                return await GetResourceSetAsync<CostCategory, RemoteModel.Cost, RemoteMetaData.Cost>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BraviNor.Model.Resource.Customer))
            {
                return await GetResourceSetAsync<BraviNor.Model.Resource.Customer, RemoteModel.Customer, RemoteMetaData.Customer>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BraviNor.Model.Resource.Division))
            {
                return await GetResourceSetAsync<BraviNor.Model.Resource.Division, RemoteModel.Division, RemoteMetaData.Division>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BraviNor.Model.Resource.Project))
            {
                return await GetResourceSetAsync<BraviNor.Model.Resource.Project, RemoteModel.Project, RemoteMetaData.Project>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BraviNor.Model.Resource.Supplier))
            {
                return await GetResourceSetAsync<BraviNor.Model.Resource.Supplier, RemoteModel.Supplier, RemoteMetaData.Supplier>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(TaxCode))
            {                
                return await GetResourceSetAsync<TaxCode, RemoteModel.Tax, RemoteMetaData.Tax>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            if (typeof(TModel) == typeof(BraviNor.Model.Resource.VerbResponse))
            {
                return await GetResourceSetAsync<BraviNor.Model.Resource.VerbResponse, RemoteModel.VerbResponse, RemoteMetaData.VerbResponse>(
                    authContext, syncState, (resources) => _resourceTranslator.TranslateToModel(resources)) as ResourceSet<TModel>;
            }

            // Reached for any model type without a branch, such as Company, which is read through
            // GetCompaniesAsync instead.
            throw new ArgumentException($"{typeof(TModel).Name} not supported");
        }

        /// <summary>
        /// Unlike GetResourcesAsync, this has no sync-state check, so every call downloads and
        /// translates the full company list. A TransformationException during the read still yields
        /// its partial entities through the private GetResourcesAsync.
        /// </summary>
        public async Task<IEnumerable<BraviNor.Model.Resource.Company>> GetCompaniesAsync(ResourceAuthenticationContext authContext)
        {
            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                return await this.GetResourcesAsync<BraviNor.Model.Resource.Company, RemoteModel.Company>(serviceClient, (resourceCollectionPage) =>
                {
                    return _resourceTranslator.TranslateToModel(resourceCollectionPage);
                });
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to read companies", e);
            }
        }

        /// <summary>
        /// Sends a single settings request and awaits the translator's asynchronous conversion. Any
        /// failure, including a failure while building the client, is wrapped with the settings
        /// message.
        /// </summary>
        public async Task<IEnumerable<BraviNor.Model.Resource.Setting>> GetSettingsAsync(ResourceAuthenticationContext authContext)
        {
            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                var remoteSettings = await _requestBuilder.BuildSettingsRequest(serviceClient).GetAsync();

                return await _resourceTranslator.TranslateToModel(remoteSettings);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to read settings", e);
            }
        }

        /// <summary>
        /// Issues four requests one after another on the same client. The first is the transaction
        /// metadata, which forms the schema. Then customer, supplier and bank metadata each set one
        /// code-support flag.
        /// </summary>
        public async Task<BraviNor.Model.Resource.Metadata.TransactionSchemaMetadata> GetTransactionSchemaAsync(
            ResourceAuthenticationContext authContext)
        {
            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                var remoteTransactionMetadatas =
                    await _requestBuilder.BuildTransactionMetadataRequest(serviceClient).GetAsync();

                var result = _resourceTranslator.TranslateToTransactionSchema(remoteTransactionMetadatas);

                var remoteCustomerMetadatas =
                    await _requestBuilder.BuildCustomerMetadataRequest(serviceClient).GetAsync();
                // The null-conditional chain makes a missing metadata object or missing Code entry
                // count as unsupported instead of throwing.
                result.IsCustomerCodeSupported = remoteCustomerMetadatas?.Code?.Supported == true;

                var remotSupplierMetadatas =
                    await _requestBuilder.BuildSupplierMetadataRequest(serviceClient).GetAsync();
                result.IsSupplierCodeSupported = remotSupplierMetadatas?.Code?.Supported == true;

                var remoteBankMetadatas =
                    await _requestBuilder.BuildBankMetadataRequest(serviceClient).GetAsync();
                result.IsBankCodeSupported = remoteBankMetadatas?.Code?.Supported == true;

                return result;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to read transaction schema", e);
            }
        }

        /// <summary>
        /// Validation runs outside the try block, so argument errors reach the caller unwrapped.
        /// Failures from the upload itself are wrapped in ApplicationException.
        /// </summary>
        public async Task<bool> UploadCompanyImageAsync(ResourceAuthenticationContext authContext, ImageOnlyTransaction transaction)
        {
            ValidateConsistentGroupContext(authContext, transaction);

            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                return await UploadImageArtefact(serviceClient, transaction);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to upload company image", e);
            }
        }

        /// <summary>
        /// Validates group consistency, translates the transaction into a main and optional
        /// additional payload, then uploads the image before the verbs.
        /// </summary>
        public async Task<bool> UploadCompanyTransactionAsync(ResourceAuthenticationContext authContext, 
            LedgerTransaction transaction, BraviNor.Model.Company company)
        {
            ValidateConsistentGroupContext(authContext, transaction, company);

            // ValidateConsistentGroupContext skips its company check when company is null, so the
            // null company is rejected here instead.
            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            try
            {
                var transactions = await _transactionTranslator.TranslateFromModelAsync(company, transaction);

                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                var verbRequestRequest = _requestBuilder.BuildVerbRequestRequest(serviceClient);

                // The image goes up first. If a later verb upload fails, nothing in this method
                // removes the image artefact already sent.
                await UploadImageArtefact(serviceClient, transaction);

                await UploadTransactionVerb(authContext, verbRequestRequest, transactions.Main);

                // The additional payload is optional; only the main payload is always posted.
                if (transactions.Additional != null)
                {
                    await UploadTransactionVerb(authContext, verbRequestRequest, transactions.Additional);
                }
                
                return true;
            }
            catch (Microsoft.Graph.ServiceException)
            {
                throw;
            }
            catch (HttpRequestException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to upload company transaction", e);
            }
        }

        /// <summary>
        /// Returns true only when both the verb-response and the tax resources report themselves
        /// accessible.
        /// </summary>
        public async Task<bool> HasCaptureRoleAsync(ResourceAuthenticationContext authContext)
        {
            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                // It would be nice to have a simpler check. Unfortunately, it seems that the role is not available
                // from meta-data, so we verify whether a write-only verb resource is available instead.
                // As long as Tax is included in both checks and the corresponding settings are true for everyone, this is fine.
                var capturableRequest = _requestBuilder.BuildResourceRequest<RemoteModel.VerbResponse>(serviceClient);
                var capturableRequest2 = _requestBuilder.BuildResourceRequest<RemoteModel.Tax>(serviceClient);
                // Both accessibility checks run concurrently. If either task faults, WhenAll
                // throws and the failure is wrapped below.
                var evaluation = await Task.WhenAll(new List<Task<bool>>()
                {
                    capturableRequest.IsAccessibleAsync(),
                    capturableRequest2.IsAccessibleAsync()
                });

                return ArrayExtensions.AllElementsAreTrue(evaluation);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to determine whether user has contact role", e);
            }
        }

        /// <summary>
        /// Requires a non-null context and transaction. The transaction's group id must equal the
        /// context's GroupId and, when a company is given, the company's group id. The comparison
        /// uses StringComparison.InvariantCulture, which is case-sensitive, so ids differing only
        /// in case are rejected.
        /// </summary>
        private void ValidateConsistentGroupContext(ResourceAuthenticationContext authContext, TransactionBase transaction,
            BraviNor.Model.Company company = null)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException(nameof(authContext));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            var groupIdentifier = transaction.GroupIdentifier;

            if (!groupIdentifier.Id.Equals(authContext.GroupId, System.StringComparison.InvariantCulture))
            {
                throw new ArgumentException("Authentication context group identifier is not consistent with transaction", nameof(authContext));
            }

            if (company != null && !groupIdentifier.Id.Equals(company.Group.Id, System.StringComparison.InvariantCulture))
            {
                throw new ArgumentException("Company group identifier is not consistent with transaction", nameof(company));
            }
        }

        /// <summary>
        /// Wraps one transaction payload in a VerbRequest with a new GUID id and the verb
        /// "posttransaction", then adds it through the shared collection request. Returns true or
        /// throws.
        /// </summary>
        private async Task<bool> UploadTransactionVerb(ResourceAuthenticationContext authContext,
            IQueryableEntityCollectionRequest<VerbRequest> verbRequestRequest, TransactionPayload transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            try
            {
                // The custom contract resolver decides how the payload's properties are written
                // into the JSON string.
                var serializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new OverdriveTransactionResolver()
                };

                // Created and LastModified come from two separate UtcNow reads, so they can differ
                // by a tick or so. UserId carries the context's email rather than a separate id.
                var verbRequestModel = new VerbRequest
                {
                    ClientId = authContext.ClientId,
                    Created = DateTime.UtcNow,
                    Id = Guid.NewGuid().ToString(),
                    LastModified = DateTime.UtcNow,
                    Payload = JsonConvert.SerializeObject(transaction, serializerSettings),
                    UserId = authContext.UserEmail,
                    Verb = "posttransaction"
                };

                await verbRequestRequest.AddAsync(verbRequestModel);

                return true;
            }
            catch (Microsoft.Graph.ServiceException e)
            {
                // A service exception caused by an HTTP failure is rethrown as a new
                // HttpRequestException with only the inner message. This matches the
                // HttpRequestException rethrow in UploadCompanyTransactionAsync. Other service
                // exceptions pass through unchanged.
                if (e.InnerException != null && e.InnerException is HttpRequestException)
                {
                    throw new HttpRequestException(e.InnerException.Message);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("Artefact upload failed", e);
            }
        }

        /// <summary>
        /// Reads one remote resource type and hands the result to the supplied translation
        /// function. The translator always receives a non-null sequence.
        /// </summary>
        private async Task<IEnumerable<TModel>> GetResourcesAsync<TModel, TRemoteResource>(IServiceClient serviceClient,
            Func<IEnumerable<TRemoteResource>, Task<IEnumerable<TModel>>> transformResourcesToModelAsync) 
            where TModel : ResourceBase, new()
            where TRemoteResource : ModelBase, new()
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }
            
            IEnumerable<TRemoteResource> resources;

            try
            {
                resources = await _requestBuilder.BuildResourceRequest<TRemoteResource>(serviceClient).GetAsync();
            }
            catch (TransformationException exception)
            {
                resources = (exception.Entities as IEnumerable<TRemoteResource>) ?? new List<TRemoteResource>();
            }

            return await transformResourcesToModelAsync(resources);
        }

        /// <summary>
        /// Fetches the remote sync state first, then decides whether to download. With syncState
        /// null, as on a first call, the full resource list is always read and paired with the
        /// remote state. When the caller's state is not older, an empty set carrying the caller's
        /// own state is returned without reading resources.
        /// </summary>
        private async Task<ResourceSet<TModel>> GetResourceSetAsync<TModel, TRemoteResource, TResourceMetadata>(ResourceAuthenticationContext authContext,
            ResourceSyncState syncState, Func<IEnumerable<TRemoteResource>, Task<IEnumerable<TModel>>> transformResourcesToModelAsync) 
            where TModel : ResourceBase, new() 
            where TRemoteResource : ModelBase, new()
            where TResourceMetadata : BaseMetaData, new()
        {
            try
            {
                var serviceClient = _serviceClientFactory.BuildServiceClient(authContext);

                var remoteSyncState = await GetResourceSyncState<TResourceMetadata>(serviceClient);

                if (syncState == null || syncState.IsOlderThan(remoteSyncState))
                {
                    var resources = await GetResourcesAsync<TModel, TRemoteResource>(serviceClient, transformResourcesToModelAsync);

                    // The returned set carries the remote state, which the caller can pass back on
                    // its next call to skip unchanged data.
                    return new ResourceSet<TModel>(remoteSyncState, resources);
                }
                
                return ResourceSet<TModel>.CreateEmptyResourceSet(syncState);
            }
            catch (Exception e)
            {
                // All failures, including sync-state failures already wrapped below, are wrapped
                // again with the remote resource type's name.
                throw new ApplicationException("Failed to read remote resources : " + typeof(TRemoteResource)?.Name, e);
            }
        }

        /// <summary>
        /// Builds a sync state from the last-modified UTC time in the metadata of the given remote
        /// resource type.
        /// </summary>
        private async Task<ResourceSyncState> GetResourceSyncState<TResourceMetadata>(IServiceClient serviceClient) 
            where TResourceMetadata : BaseMetaData, new()
        {
            try
            {
                var request = _requestBuilder.BuildBaseMetadataRequest<TResourceMetadata>(serviceClient);
                // A null request from the builder is turned into an explicit exception, which the
                // catch below then wraps.
                if (request == null)
                {
                    throw new ApplicationException("Request object was not set");
                }

                var resourceMetadata = await request.GetAsync();

                // The metadata must carry a last-modified value. If reading it throws, that
                // exception is wrapped with the sync-state message like any other failure.
                return new ResourceSyncState(resourceMetadata.LastModifiedUTC.Value);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Could not retrieve sync state", e);
            }
        }

        /// <summary>
        /// Builds the artefact request and loads the transaction's image bitmap. The bitmap is
        /// converted to JPEG and posted together with a generated file name and the schema
        /// transaction type. Returns true or throws.
        /// </summary>
        private async Task<bool> UploadImageArtefact(IServiceClient serviceClient, TransactionBase transaction)
        {
            try
            {
                var artefactRequest = _requestBuilder.BuildArtefactRequest(serviceClient, transaction);

                var imageBitmap = await transaction.GetImageAsync();

                // A null or empty bitmap stops the upload. That ApplicationException is caught by
                // the general catch below and wrapped again as an artefact upload failure.
                if (imageBitmap == null || !imageBitmap.Any())
                {
                    throw new ApplicationException("No image found");
                }

                var artefactModel = new Artefact
                {
                    Content = _imageProcessor.ConvertBitmapToJpeg(imageBitmap),
                    Name = new ImageArtefactFilenameBuilder(transaction).ToString(),
                    TransactionType = _transactionTranslator.GetSchemaTransactionType(transaction)
                };
                
                await artefactRequest.AddAsync(artefactModel);

                return true;
            }
            catch (Microsoft.Graph.ServiceException e)
            {
                // Same conversion as in UploadTransactionVerb. An HTTP-caused service exception
                // becomes a plain HttpRequestException, so callers see one exception type for
                // network failures from either upload step.
                if (e.InnerException != null && e.InnerException is HttpRequestException)
                {
                    throw new HttpRequestException(e.InnerException.Message);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("Artefact upload failed", e);
            }

        }
    }
}
