using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SupplierCollectionRequestBuilder.
    /// </summary>
    public class SupplierCollectionRequestBuilder : EntityCollectionRequestBuilder<ISupplierCollectionRequest, ISupplierMetaDataRequest>,
                                                   ISupplierCollectionRequestBuilder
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
        /// Initialises a new instance of the <see cref="SupplierCollectionRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public SupplierCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// Gets the <see cref="ISupplierRequestBuilder"/> for the specified identifier.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <returns>The <see cref="ISupplierRequestBuilder"/>.</returns>
        public new ISupplierRequestBuilder this[string identifier]
        {
            // SupplierRequestBuilder takes the client first and the identifier second, the reverse
            // of the Setting and Tax builders.
            get { return new SupplierRequestBuilder(this.Client, identifier); }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ISupplierCollectionRequest Request(QueryOptions options)
        {
            // The service client is passed to the collection request as its entity client.
            return new SupplierCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the metadata request.
        /// </summary>
        /// <returns>The request.</returns>
        public override ISupplierMetaDataRequest MetaData()
        {
            // The same service client serves as the metadata client here.
            return new SupplierMetaDataRequest(this.Client);
        }
    }
}
