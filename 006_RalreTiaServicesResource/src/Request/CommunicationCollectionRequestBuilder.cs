/*
 * Root builder for Communication. It creates collection queries, metadata requests and, by
 * identifier, single-entity builders, each newly constructed around the shared service client.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class CommunicationCollectionRequestBuilder : EntityCollectionRequestBuilder<ICommunicationCollectionRequest, ICommunicationMetaDataRequest>, ICommunicationCollectionRequestBuilder
    {
        /// <summary>
        /// The as cast gives null rather than an exception when base.Client is not an
        /// IServiceClient.
        /// </summary>
        protected IServiceClient Client => base.Client as IServiceClient;

        public CommunicationCollectionRequestBuilder(IServiceClient client) : base(client)
        {
            
        }

        /// <summary>
        /// A new CommunicationRequestBuilder is created on every indexer access.
        /// </summary>
        public ICommunicationRequestBuilder this[string identifier] => new CommunicationRequestBuilder(identifier, Client);

        public override ICommunicationCollectionRequest Request(QueryOptions options)
        {
            return new CommunicationCollectionRequest(Client, options);
        }

        public override ICommunicationMetaDataRequest MetaData()
        {
            return new CommunicationMetaDataRequest(Client);
        }
    }
}
