namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type NotificationCollectionRequestBuilder.
    /// </summary>
    public class NotificationCollectionRequestBuilder : EntityCollectionRequestBuilder<INotificationCollectionRequest, INotificationMetaDataRequest>, INotificationCollectionRequestBuilder
    {
        /// <summary>
        /// Gets the <see cref="IServiceClient"/> for handling requests.
        /// Overrides <see cref="BaseRequestBuilder.Client"/> in order to return an <see cref="IServiceClient"/>.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        /// Constructs a new NotificationCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public NotificationCollectionRequestBuilder(IServiceClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Gets a <see cref="INotificationRequestBuilder"/> for the specified Notification.
        /// </summary>
        /// <param name="identifier">The identifier of this specified Notification.</param>
        /// <returns>The <see cref="INotificationRequestBuilder"/>.</returns>
        public INotificationRequestBuilder this[string identifier]
        {
            get
            {
                // The identifier is not checked here; it only reaches the service once a request
                // is built.
                return new NotificationRequestBuilder(identifier, this.Client);
            }
        }

        /// <summary>
        /// A method that returns a configurable INotificationCollectionRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override INotificationCollectionRequest Request(QueryOptions options)
        {
            // A null shadowed Client, from a base client that is not an IServiceClient, would be
            // passed on to the request.
            return new NotificationCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Returns an <see cref="INotificationMetaDataRequest"/>.
        /// </summary>
        public override INotificationMetaDataRequest MetaData()
        {
            // The service client is passed where an IMetaDataClient is expected, which relies on
            // IServiceClient being usable as one.
            return new NotificationMetaDataRequest(Client);
        }
    }
}
