namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Model;
    using RalreTia.Services.Resource.Core.Model.MetaData;

    /// <summary>
    /// Provides methods to build <see cref="EntityCollectionRequest{TEntity}"/> with <see cref="QueryOptions"/>.
    /// </summary>
    internal class GenericEntityCollectionRequestBuilder : BaseRequestBuilder, IGenericEntityCollectionRequestBuilder
    {
        /// <summary>
        /// Instantiates a new GenericEntityCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IServiceClient"/> for handling requests.</param>
        public GenericEntityCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// Gets the <see cref="IServiceClient"/> for handling requests.
        /// Overrides <see cref="BaseRequestBuilder.Client"/> in order to return an <see cref="IServiceClient"/>.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        /// Returns an <see cref="IMetaDataRequest{T}"/>.
        /// </summary>
        public IMetaDataRequest<T> MetaData<T>()
            where T : BaseMetaData, new()
        {
            // T's new() constraint is required by EntityMetaDataRequest; a new, unshared metadata
            // request is built on every call.
            return new EntityMetaDataRequest<T>(this.Client);
        }

        /// <summary>
        /// A method that returns a configurable IEntityCollectionRequest as an IEntityCollectionRequest&lt;T&gt;.
        /// </summary>
        public IQueryableEntityCollectionRequest<T> Request<T>()
            where T : ModelBase, new()
        {
            // Passing null gives a request with no query or header options, and it is the same
            // path as the overload that takes options.
            return this.Request<T>(null);
        }

        /// <summary>
        /// A method that returns a configurable IEntityCollectionRequest as an IEntityCollectionRequest&lt;T&gt; from the given options pairs.
        /// </summary>
        public IQueryableEntityCollectionRequest<T> Request<T>(QueryOptions options)
            where T : ModelBase, new()
        {
            // The client comes from the shadowing property, so it is null if the base client is
            // not an IServiceClient.
            return new QueryableEntityCollectionRequest<T>(this.Client, options);
        }
    }
}
