/*
 * Contract for building typed requests against a resource service client. It covers queryable
 * collection requests for resources, settings and verb requests, metadata requests of several
 * kinds including a generic base type, and an artefact collection request tied to one transaction.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Request;
using BraviNor.Model.Transaction;

namespace BraviNor.DataAccess.Remote.Resource.Interfaces
{
    public interface IResourceRequestBuilder
    {
        /// <summary>
        /// TResource must derive from ModelBase and have a parameterless constructor, and the same
        /// rule holds for TBaseMetadata with BaseMetaData below.
        /// </summary>
        IQueryableEntityCollectionRequest<TResource> BuildResourceRequest<TResource>(IServiceClient serviceClient) where TResource : ModelBase, new();
        IQueryableEntityCollectionRequest<Setting> BuildSettingsRequest(IServiceClient serviceClient);
        IMetaDataRequest<TBaseMetadata> BuildBaseMetadataRequest<TBaseMetadata>(IServiceClient serviceClient) where TBaseMetadata : BaseMetaData, new();
        ITransactionMetaDataRequest BuildTransactionMetadataRequest(IServiceClient serviceClient);
        ICustomerMetaDataRequest BuildCustomerMetadataRequest(IServiceClient serviceClient);
        ISupplierMetaDataRequest BuildSupplierMetadataRequest(IServiceClient serviceClient);
        IBankMetaDataRequest BuildBankMetadataRequest(IServiceClient serviceClient);
        IQueryableEntityCollectionRequest<VerbRequest> BuildVerbRequestRequest(IServiceClient serviceClient);
        IArtefactCollectionRequest BuildArtefactRequest(IServiceClient serviceClient, TransactionBase transaction);
    }
}
