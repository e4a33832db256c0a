namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type NoteCollectionRequestBuilder.
    /// </summary>
    public class NoteCollectionRequestBuilder : EntityCollectionRequestBuilder<INoteCollectionRequest, INoteMetaDataRequest>, INoteCollectionRequestBuilder
    {
        /// <summary>
        /// Gets the <see cref="IServiceClient"/> for handling requests.
        /// Overrides <see cref="BaseRequestBuilder.Client"/> in order to return an <see cref="IServiceClient"/>.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        /// Constructs a new NoteCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public NoteCollectionRequestBuilder(IServiceClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Gets a <see cref="INoteRequestBuilder"/> for the specified Note.
        /// </summary>
        /// <param name="identifier">The identifier of this specified Note.</param>
        /// <returns>The <see cref="INoteRequestBuilder"/>.</returns>
        public INoteRequestBuilder this[string identifier]
        {
            get
            {
                // The identifier goes through unchecked, and nothing is sent until Request is
                // called on the builder.
                return new NoteRequestBuilder(identifier, this.Client);
            }
        }

        /// <summary>
        /// A method that returns a configurable INoteCollectionRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override INoteCollectionRequest Request(QueryOptions options)
        {
            // The shadowed Client is passed, so it is null when the base client is not an
            // IServiceClient.
            return new NoteCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Returns an <see cref="INoteMetaDataRequest"/>.
        /// </summary>
        public override INoteMetaDataRequest MetaData()
        {
            // The same client serves metadata requests, which works only if IServiceClient can be
            // used where IMetaDataClient is expected.
            return new NoteMetaDataRequest(Client);
        }
    }
}
