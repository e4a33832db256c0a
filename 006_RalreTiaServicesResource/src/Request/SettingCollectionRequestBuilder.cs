using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SettingCollectionRequestBuilder.
    /// </summary>
    public class SettingCollectionRequestBuilder : EntityCollectionRequestBuilder<ISettingCollectionRequest, ISettingMetaDataRequest>,
                                                   ISettingCollectionRequestBuilder
    {

        /// <summary>
        /// Gets the service client.
        /// </summary>
        protected IServiceClient Client
        {
            // A cast with "as" yields null, not an exception, when the base client is not an
            // IServiceClient. Every builder below would then be handed a null client.
            get { return base.Client as IServiceClient; }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="SettingCollectionRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public SettingCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// Gets the <see cref="ISettingRequestBuilder"/> for the specified identifier.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <returns>The <see cref="ISettingRequestBuilder"/>.</returns>
        public new ISettingRequestBuilder this[string identifier]
        {
            // A fresh builder is made on each indexer access. Nothing is cached, and the
            // identifier is passed through unchecked.
            get { return new SettingRequestBuilder(identifier, this.Client); }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ISettingCollectionRequest Request(QueryOptions options)
        {
            // The service client is passed to the collection request as its entity client.
            return new SettingCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the metadata request.
        /// </summary>
        /// <returns>The request.</returns>
        public override ISettingMetaDataRequest MetaData()
        {
            // The same service client serves as the metadata client here.
            return new SettingMetaDataRequest(this.Client);
        }
    }
}
