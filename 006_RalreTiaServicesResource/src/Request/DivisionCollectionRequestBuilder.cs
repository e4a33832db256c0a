/*
 * Entry point for division requests: from one service client it creates collection queries,
 * metadata requests and per-identifier division builders, a new object on each call.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class DivisionCollectionRequestBuilder : EntityCollectionRequestBuilder<IDivisionCollectionRequest, IDivisionMetaDataRequest>, IDivisionCollectionRequestBuilder
    {
        protected IServiceClient Client
        {
            get
            {
                // Typed view of the base client through "as"; it is null if the stored client is
                // not an IServiceClient.
                return base.Client as IServiceClient;
            }
        }

        public DivisionCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        public IDivisionRequestBuilder this[string identifier]
        {
            get
            {
                // The indexer does no lookup; it only wraps the identifier in a new builder.
                return new DivisionRequestBuilder(identifier, this.Client);
            }
        }

        public override IDivisionCollectionRequest Request(QueryOptions options)
        {
            return new DivisionCollectionRequest(this.Client, options);
        }

        public override IDivisionMetaDataRequest MetaData()
        {
            return new DivisionMetaDataRequest(this.Client);
        }
    }
}
