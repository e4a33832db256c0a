namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type ProjectCollectionRequestBuilder.
    /// </summary>
    public class ProjectCollectionRequestBuilder : EntityCollectionRequestBuilder<IProjectCollectionRequest, IProjectMetaDataRequest>, IProjectCollectionRequestBuilder
    {
        /// <summary>
        /// Gets the <see cref="IServiceClient"/> for handling requests.
        /// Overrides <see cref="BaseRequestBuilder.Client"/> in order to return an <see cref="IServiceClient"/>.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        /// Constructs a new ProjectCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public ProjectCollectionRequestBuilder(IServiceClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Gets a <see cref="IProjectRequestBuilder"/> for the specified Project.
        /// </summary>
        /// <param name="identifier">The identifier of this specified Project.</param>
        /// <returns>The <see cref="IProjectRequestBuilder"/>.</returns>
        public IProjectRequestBuilder this[string identifier]
        {
            get
            {
                // The identifier is passed on without checks, and nothing is sent until a request
                // is built from it.
                return new ProjectRequestBuilder(identifier, this.Client);
            }
        }

        /// <summary>
        /// A method that returns a configurable IProjectCollectionRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override IProjectCollectionRequest Request(QueryOptions options)
        {
            // The shadowed Client is null if the base client is not an IServiceClient, and it is
            // passed on as is.
            return new ProjectCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Returns an <see cref="IProjectMetaDataRequest"/>.
        /// </summary>
        public override IProjectMetaDataRequest MetaData()
        {
            // The service client has to be usable as an IMetaDataClient for this metadata request.
            return new ProjectMetaDataRequest(Client);
        }
    }
}
