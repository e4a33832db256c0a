/*
 * Root builder for Company. It yields a collection request, a metadata request, or a
 * per-identifier builder, each created anew over the one service client.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class CompanyCollectionRequestBuilder : EntityCollectionRequestBuilder<ICompanyCollectionRequest, ICompanyMetaDataRequest>, ICompanyCollectionRequestBuilder
    {
        /// <summary>
        /// Shadows base.Client. The as cast returns null instead of throwing if the stored client
        /// lacks IServiceClient.
        /// </summary>
        protected IServiceClient Client => base.Client as IServiceClient;

        public CompanyCollectionRequestBuilder(IServiceClient client) : base(client)
        {
            
        }

        /// <summary>
        /// Returns a new builder on each access.
        /// </summary>
        public ICompanyRequestBuilder this[string identifier] => new CompanyRequestBuilder(identifier, Client);

        public override ICompanyCollectionRequest Request(QueryOptions options)
        {
            return new CompanyCollectionRequest(Client, options);
        }

        public override ICompanyMetaDataRequest MetaData()
        {
            return new CompanyMetaDataRequest(Client);
        }
    }
}
