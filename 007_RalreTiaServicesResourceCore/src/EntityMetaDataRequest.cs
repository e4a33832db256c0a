/*
 * Fetches the metadata of T by passing the client's authentication provider, this request's query
 * options and a token to the client's metadata provider.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Request for the field metadata of an entity type, built from the caller's schema.
    /// </summary>
    public class EntityMetaDataRequest<T> : BaseRequest, IMetaDataRequest<T> where T : BaseMetaData, new()
    {
        public EntityMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }

        /// <summary>
        /// The constructor accepts only an IMetaDataClient, which is what lets this cast succeed.
        /// </summary>
        protected new IMetaDataClient Client => base.Client as IMetaDataClient;

        public async Task<T> GetAsync()
        {
            // Forwards CancellationToken.None, so this call cannot be cancelled.
            return await GetAsync(CancellationToken.None);
        }

        public async Task<T> GetAsync(CancellationToken cancellationToken)
        {
            return await Client.Provider.GetMetaDataAsync<T>(Client.AuthenticationProvider, QueryOptions, cancellationToken);
        }
    }
}
