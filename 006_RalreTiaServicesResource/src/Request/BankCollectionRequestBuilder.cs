using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type BankCollectionRequestBuilder.
    /// </summary>
    public class BankCollectionRequestBuilder : EntityCollectionRequestBuilder<IBankCollectionRequest, IBankMetaDataRequest>, IBankCollectionRequestBuilder
    {
        /// <summary>
        ///     Instantiates a new BankCollectionRequestBuilder.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public BankCollectionRequestBuilder(IServiceClient client) : base(client) { }

        /// <summary>
        ///     Get the client.
        /// </summary>
        protected new IServiceClient Client => base.Client as IServiceClient;

        /// <summary>
        ///     Gets an <see cref="IBankRequestBuilder"/> for the specified Bank.
        /// </summary>
        /// <param name="id">The ID for the Bank.</param>
        /// <returns>The <see cref="IBankRequestBuilder"/>.</returns>
        public IBankRequestBuilder this[string id] =>  new BankRequestBuilder(id, Client);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IBankCollectionRequest Request(QueryOptions options)
        {
            // A fresh collection request is created per call from the supplied options.
            return new BankCollectionRequest(Client, options);
        }

        /// <summary>
        ///     Builds the metadata request.
        /// </summary>
        /// <returns>The metadata request.</returns>
        public override IBankMetaDataRequest MetaData()
        {
            // The service client doubles as the metadata client for this request.
            return new BankMetaDataRequest(Client);
        }
    }
}
