/*
 * Entry point for chart-of-accounts requests. It hands out a collection query, a metadata request
 * or, through the indexer, a per-identifier builder. Each is a new object built on the same
 * service client.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class ChartOfAccountsCollectionRequestBuilder : EntityCollectionRequestBuilder<IChartOfAccountsCollectionRequest, IChartOfAccountsMetaDataRequest>, IChartOfAccountsCollectionRequestBuilder
    {
        /// <summary>
        /// Hides base.Client. The as cast yields null instead of throwing if the stored client is
        /// not an IServiceClient.
        /// </summary>
        protected IServiceClient Client => base.Client as IServiceClient;

        public ChartOfAccountsCollectionRequestBuilder(IServiceClient client) : base(client)
        {
            
        }

        /// <summary>
        /// Builds a fresh builder on every access; nothing is cached per identifier.
        /// </summary>
        public IChartOfAccountsRequestBuilder this[string identifier] => new ChartOfAccountsRequestBuilder(identifier, Client);

        public override IChartOfAccountsCollectionRequest Request(QueryOptions options)
        {
            return new ChartOfAccountsCollectionRequest(Client, options);
        }

        public override IChartOfAccountsMetaDataRequest MetaData()
        {
            return new ChartOfAccountsMetaDataRequest(Client);
        }
    }
}
