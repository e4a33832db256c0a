/*
 * Creates request objects for the transaction collection from one service client. The indexer
 * gives a builder for a single transaction, Request gives a collection request with query options,
 * and MetaData gives a metadata request. Each call builds a new object, and nothing is cached.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class TransactionCollectionRequestBuilder : Core.EntityCollectionRequestBuilder<ITransactionCollectionRequest, ITransactionMetaDataRequest>, ITransactionCollectionRequestBuilder
    {
        /// <summary>
        /// Re-types the base client so the builders below get an IServiceClient; the as cast yields
        /// null instead of throwing when the base client is another type.
        /// </summary>
        protected new IServiceClient Client
        {
            get
            {
                return base.Client as IServiceClient;
            }
        }

        public TransactionCollectionRequestBuilder(IServiceClient client) : base(client) { }

        public ITransactionRequestBuilder this[string identifier]
        {
			get
			{ 
                return new TransactionRequestBuilder(Client, identifier);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for this request.</param>
        /// <returns>The built request.</returns>
        public override ITransactionCollectionRequest Request(QueryOptions options)
        {
            return new TransactionCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the MetaDataRequest
        /// </summary>
        /// <returns>The built MetaDataRequest</returns>
        public override ITransactionMetaDataRequest MetaData()
        { 
            return new TransactionMetaDataRequest(this.Client); 
        } 
    }
}
