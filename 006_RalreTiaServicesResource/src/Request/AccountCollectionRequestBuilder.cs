using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountCollectionRequestBuilder.
    /// </summary>
    public class AccountCollectionRequestBuilder : EntityCollectionRequestBuilder<IAccountCollectionRequest, IAccountMetaDataRequest>, IAccountCollectionRequestBuilder
    {
        /// <summary>
        ///     Instantiates a new AccountCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public AccountCollectionRequestBuilder(IServiceClient client) : base(client) { }

        /// <summary>
        ///     Get the client.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        ///     Gets an <see cref="IAccountRequestBuilder"/> for the specified Account.
        /// </summary>
        /// <param name="id">The ID for the Account.</param>
        /// <returns>The <see cref="IAccountRequestBuilder"/>.</returns>
        public IAccountRequestBuilder this[string id] =>  new AccountRequestBuilder(id, Client);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IAccountCollectionRequest Request(QueryOptions options)
        {
            // A new request per call, so options from one query do not leak into the next.
            return new AccountCollectionRequest(Client, options);
        }

        /// <summary>
        ///     Builds the metadata request.
        /// </summary>
        /// <returns>The metadata request.</returns>
        public override IAccountMetaDataRequest MetaData()
        {
            // The same service client serves metadata, so it must also act as an IMetaDataClient.
            return new AccountMetaDataRequest(Client);
        }
    }
}
