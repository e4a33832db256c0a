using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountGroupCollectionRequestBuilder.
    /// </summary>
    public class AccountGroupCollectionRequestBuilder : EntityCollectionRequestBuilder<IAccountGroupCollectionRequest, IAccountGroupMetaDataRequest>, IAccountGroupCollectionRequestBuilder
    {
        /// <summary>
        ///     Instantiates a new AccountGroupCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public AccountGroupCollectionRequestBuilder(IServiceClient client) : base(client) { }

        /// <summary>
        ///     Get the client.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        ///     Gets an <see cref="IAccountGroupRequestBuilder"/> for the specified AccountGroup.
        /// </summary>
        /// <param name="id">The ID for the AccountGroup.</param>
        /// <returns>The <see cref="IAccountGroupRequestBuilder"/>.</returns>
        public IAccountGroupRequestBuilder this[string id] =>  new AccountGroupRequestBuilder(id, Client);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IAccountGroupCollectionRequest Request(QueryOptions options)
        {
            // Each call builds a fresh collection request from the given options; the builder
            // keeps no request state between calls.
            return new AccountGroupCollectionRequest(Client, options);
        }

        /// <summary>
        ///     Builds the metadata request.
        /// </summary>
        /// <returns>The metadata request.</returns>
        public override IAccountGroupMetaDataRequest MetaData()
        {
            // The metadata request takes the same client, which is passed where an IMetaDataClient
            // is expected.
            return new AccountGroupMetaDataRequest(Client);
        }
    }
}
