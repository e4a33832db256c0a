namespace RalreTia.Services.Resource.Request
{
    using System;
    using RalreTia.Services.Resource.Core;

    /// <summary>
    /// The service client giving access to the request builders of every entity type.
    /// </summary>
    public interface IServiceClient : IEntityClient, IBaseClient, IDisposable, IMetaDataClient, IArtefactClient
    {
        /// <summary>
        /// Gets the request builder for Account objects.
        /// </summary>
        IAccountCollectionRequestBuilder Accounts { get; }

        /// <summary>
        /// Gets the request builder for AccountGroup objects.
        /// </summary>
        IAccountGroupCollectionRequestBuilder AccountGroups { get; }

        /// <summary>
        /// Gets the request builder for Customer objects.
        /// </summary>
        ICustomerCollectionRequestBuilder Customers { get; }

        /// <summary>
        /// Gets the request builder for Bank objects.
        /// </summary>
        IBankCollectionRequestBuilder Banks { get; }

        /// <summary>
        /// Gets the request builder for Supplier objects.
        /// </summary>
        ISupplierCollectionRequestBuilder Suppliers { get; }

        /// <summary>
        /// Gets the request builder for Transaction objects.
        /// </summary>
        ITransactionCollectionRequestBuilder Transactions { get; }

        /// <summary>
        /// Gets the request builder for Company objects.
        /// </summary>
        ICompanyCollectionRequestBuilder Companies { get; }

        /// <summary>
        /// Gets the request builder for generically accessing entities.
        /// </summary>
        IGenericEntityCollectionRequestBuilder Entity { get; }

        /// <summary>
        /// Gets the request builder for Contact objects.
        /// </summary>
        IContactCollectionRequestBuilder Contacts { get; }

        /// <summary>
        /// Gets the request builder for ChartOfAccounts objects.
        /// </summary>
        IChartOfAccountsCollectionRequestBuilder ChartOfAccounts { get; }

        /// <summary>
        /// Gets the request builder for Communication objects.
        /// </summary>
        ICommunicationCollectionRequestBuilder Communications { get; }

        /// <summary>
        /// Gets the request builder for Cost objects.
        /// </summary>
        ICostCollectionRequestBuilder Costs { get; }

        /// <summary>
        /// Gets the request builder for Division objects.
        /// </summary>
        IDivisionCollectionRequestBuilder Divisions { get; }

        /// <summary>
        /// Gets the request builder for Note objects.
        /// </summary>
        INoteCollectionRequestBuilder Notes { get; }

        /// <summary>
        /// Gets the request builder for Notification objects.
        /// </summary>
        INotificationCollectionRequestBuilder Notifications { get; }

        /// <summary>
        /// Gets the request builder for Project objects.
        /// </summary>
        IProjectCollectionRequestBuilder Projects { get; }

        /// <summary>
        /// Gets the request builder for Tax objects.
        /// </summary>
        ITaxCollectionRequestBuilder Taxes { get; }

        /// <summary>
        /// Gets the request builder for VerbRequest objects.
        /// </summary>
        IVerbRequestCollectionRequestBuilder VerbRequests { get; }

        /// <summary>
        /// Gets the request builder for VerbResponse objects.
        /// </summary>
        IVerbResponseCollectionRequestBuilder VerbResponses { get; }

        /// <summary>
        /// Gets the request builder for Setting objects.
        /// </summary>
        ISettingCollectionRequestBuilder Settings { get; }
    }
}
