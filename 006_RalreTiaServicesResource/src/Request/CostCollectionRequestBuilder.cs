/*
 * Entry point for cost requests: from one service client it creates a collection request, a
 * metadata request or a per-identifier builder, each as a new object on every access.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class CostCollectionRequestBuilder : EntityCollectionRequestBuilder<ICostCollectionRequest, ICostMetaDataRequest>, ICostCollectionRequestBuilder
    {
        protected IServiceClient Client
        {
            get
            {
                // Returns null rather than throwing if the base holds a client that is not an
                // IServiceClient; the constructor accepts only an IServiceClient.
                return base.Client as IServiceClient;
            }
        }

        public CostCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        public ICostRequestBuilder this[string identifier]
        {
            get
            {
                return new CostRequestBuilder(identifier, this.Client);
            }
        }

        public override ICostCollectionRequest Request(QueryOptions options)
        {
            return new CostCollectionRequest(this.Client, options);
        }

        public override ICostMetaDataRequest MetaData()
        {
            return new CostMetaDataRequest(this.Client);
        }
    }
}
