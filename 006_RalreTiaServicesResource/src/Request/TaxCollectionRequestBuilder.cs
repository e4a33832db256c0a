using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type TaxCollectionRequestBuilder.
    /// </summary>
    public class TaxCollectionRequestBuilder : EntityCollectionRequestBuilder<ITaxCollectionRequest, ITaxMetaDataRequest>,
                                                   ITaxCollectionRequestBuilder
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
        /// Initialises a new instance of the <see cref="TaxCollectionRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public TaxCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// Gets the <see cref="ITaxRequestBuilder"/> for the specified identifier.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <returns>The <see cref="ITaxRequestBuilder"/>.</returns>
        public new ITaxRequestBuilder this[string identifier]
        {
            // A fresh builder is made on each indexer access. Nothing is cached, and the
            // identifier is passed through unchecked.
            get { return new TaxRequestBuilder(identifier, this.Client); }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ITaxCollectionRequest Request(QueryOptions options)
        {
            // The service client is passed to the collection request as its entity client.
            return new TaxCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the metadata request.
        /// </summary>
        /// <returns>The request.</returns>
        public override ITaxMetaDataRequest MetaData()
        {
            // The same service client serves as the metadata client here.
            return new TaxMetaDataRequest(this.Client);
        }
    }
}
