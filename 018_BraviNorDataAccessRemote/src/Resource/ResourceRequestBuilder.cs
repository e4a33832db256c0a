using BraviNor.DataAccess.Remote.Resource.Interfaces;
using BraviNor.Model.Transaction;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using BraviNor.Common.ExtensionMethods;
using Resources = RalreTia.Services.Resource.Model;
using MetaResources = RalreTia.Services.Resource.Model.MetaData;
using CoreModel = RalreTia.Services.Resource.Core.Model;
using CoreRequests = RalreTia.Services.Resource.Core.Request;
using BraviNor.Common.Helpers;
using BraviNor.Model.Resource;

namespace BraviNor.DataAccess.Remote.Resource
{
    /// <summary>
    /// Builds resource requests
    /// </summary>
    public class ResourceRequestBuilder : IResourceRequestBuilder
    {
        #region Private members

        /// <summary>
        /// Only these types may be queried with BuildResourceRequest; any other type, even a valid
        /// model, is rejected.
        /// </summary>
        private static IEnumerable<Type> _SupportedGetAllResources = new List<Type>()
        {
            typeof(Resources.Company),
            typeof(Resources.Customer),
            typeof(Resources.Supplier),
            typeof(Resources.Account),
            typeof(Resources.Bank),
            typeof(Resources.Division),
            typeof(Resources.Project),
            typeof(Resources.Cost),
            typeof(Resources.Tax),
            typeof(Resources.VerbResponse)
        };

        #endregion Private members

        #region IResourceRequestBuilder Implementation

        /// <summary>
        /// Build a resource query request for the specified resource.
        /// </summary>
        /// <typeparam name="TResource">The resource model type.</typeparam>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A resource query request.</returns>
        public IQueryableEntityCollectionRequest<TResource> BuildResourceRequest<TResource>(IServiceClient serviceClient)
            where TResource : CoreModel.ModelBase, new()
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            // Checks the exact type, so a subclass of a listed type is also rejected.
            if (!_SupportedGetAllResources.Contains(typeof(TResource)))
            {
                // Thrown before any request is built, so an unsupported type never reaches the
                // service client.
                throw new ArgumentOutOfRangeException(nameof(TResource), $"The specified entity type '{typeof(TResource)}' is not supported");
            }

            return serviceClient.Entity.Request<TResource>();
        }

        /// <summary>
        /// Build a resource query request for all supported settings in a data set.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A resource query request.</returns>
        public IQueryableEntityCollectionRequest<CoreModel.Setting> BuildSettingsRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Settings.Request();
        }

        /// <summary>
        /// Build a base metadata request for the specified data model. Ex: <see cref="Resources.Customer"/> for <see cref="Resources.MetaData.Customer"/>.
        /// </summary>
        /// <typeparam name="TBaseMetadata">The base metadata model type.</typeparam>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A base metadata request.</returns>
        public IMetaDataRequest<TBaseMetadata> BuildBaseMetadataRequest<TBaseMetadata>(IServiceClient serviceClient)
            where TBaseMetadata : CoreModel.MetaData.BaseMetaData, new()
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            // This chain checks exact type equality; base or derived metadata types fall through
            // to the exception.
            if (typeof(TBaseMetadata) == typeof(MetaResources.Account))
            {
                // The "as" cast gives null rather than throwing if the client's metadata request
                // does not match TBaseMetadata.
                return serviceClient.Accounts.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            // This test is a separate if, but every branch returns, so it behaves the same as the
            // else-if chain.
            if (typeof(TBaseMetadata) == typeof(MetaResources.Bank))
            {
                return serviceClient.Banks.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Cost))
            {
                return serviceClient.Costs.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Customer))
            {
                return serviceClient.Customers.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Division))
            {
                return serviceClient.Divisions.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Project))
            {
                return serviceClient.Projects.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Supplier))
            {
                return serviceClient.Suppliers.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.Tax))
            {
                return serviceClient.Taxes.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }
            else if (typeof(TBaseMetadata) == typeof(MetaResources.VerbResponse))
            {
                return serviceClient.VerbResponses.MetaData() as IMetaDataRequest<TBaseMetadata>;
            }

            // Reached for any metadata type not listed above.
            throw new ArgumentOutOfRangeException(nameof(TBaseMetadata), $"The specified entity type '{typeof(TBaseMetadata)}' is not supported");
        }

        /// <summary>
        /// Build a request for all transaction meta data.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A transaction meta data request.</returns>
        public ITransactionMetaDataRequest BuildTransactionMetadataRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Transactions.MetaData();
        }

        /// <summary>
        /// Build a request for customer transaction meta data. This includes set-off meta data.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A customer transaction meta data request.</returns>
        public ICustomerMetaDataRequest BuildCustomerMetadataRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Customers.MetaData();
        }

        /// <summary>
        /// Build a request for supplier transaction meta data. This includes set-off meta data.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A supplier transaction meta data request.</returns>
        public ISupplierMetaDataRequest BuildSupplierMetadataRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Suppliers.MetaData();
        }

        /// <summary>
        /// Build a request for bank transaction meta data. This includes reconciliation meta data.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A bank transaction meta data request.</returns>
        public IBankMetaDataRequest BuildBankMetadataRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Banks.MetaData();
        }

        /// <summary>
        /// Build a resource query request for all verb requests with a specific processing state. 
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <returns>A verb request request.</returns>
        public IQueryableEntityCollectionRequest<CoreModel.VerbRequest> BuildVerbRequestRequest(IServiceClient serviceClient)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }

            return serviceClient.Entity.Request<CoreModel.VerbRequest>();
        }

        /// <summary>
        /// Build an artefact collection request for the linked resource in the specified transaction.
        /// </summary>
        /// <param name="serviceClient">The resource service client.</param>
        /// <param name="transaction">The transaction to build an artefact collection request for.</param>
        /// <returns>An artefact collection request.</returns>
        public CoreRequests.IArtefactCollectionRequest BuildArtefactRequest(IServiceClient serviceClient, TransactionBase transaction)
        {
            if (serviceClient == null)
            {
                throw new ArgumentNullException(nameof(serviceClient));
            }
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // The resource context decides which collection the artefacts are read from; without
            // one no link id can be chosen.
            var resourceContext = transaction.GetResourceContext() ?? throw new ApplicationException("Unable to determine transaction resource context");

            // Order of these type checks matters only if a context matches more than one; anything
            // else throws below.
            if (resourceContext is BankAccount)
            {
                // Each collection is indexed by code or id according to that resource's own schema
                // flag.
                return serviceClient.Banks[GetArtefactLinkId(resourceContext, transaction.GlobalSchema.IsBankCodeSupported)].Artefacts.Request();
            }
            else if (resourceContext is Customer)
            {
                return serviceClient.Customers[GetArtefactLinkId(resourceContext, transaction.GlobalSchema.IsCustomerCodeSupported)].Artefacts.Request();
            }
            else if (resourceContext is Supplier)
            {
                return serviceClient.Suppliers[GetArtefactLinkId(resourceContext, transaction.GlobalSchema.IsSupplierCodeSupported)].Artefacts.Request();
            }

            // Any context other than bank account, customer or supplier has no artefact collection
            // here.
            throw new ApplicationException($"The resource type '{resourceContext.GetType().Name}' does not support artefacts");
        }

        /// <summary>
        /// Get the artefact link id from the specified resource.
        /// </summary>
        /// <param name="linkedResource">The resource to get the artefact link ID for.</param>
        /// <param name="codeSupported">True if the resource code is supported for the current data set, otherwise false.</param>
        /// <returns>The artefact link ID.</returns>
        private string GetArtefactLinkId(CodedResourceBase linkedResource, bool codeSupported)
        {
            // The code is used only when the schema supports codes and one is present; otherwise
            // the id is required.
            if (!codeSupported || string.IsNullOrWhiteSpace(linkedResource?.Code))
            {
                if (string.IsNullOrWhiteSpace(linkedResource?.Id))
                {
                    // Raised when neither a usable code nor an id exists, including a null
                    // resource.
                    throw new ApplicationException("Failed to determine artefact link id");
                }

                return linkedResource.Id;
            }

            return linkedResource.Code;
        }

        #endregion IResourceRequestBuilder Implementation
    }
}
