/*
 * One page of model entities that is itself a list. It also carries extra response data and a
 * next-page request, which InitializeNextPageRequest sets up from a client and options;
 * ResolveAllPagesAsync gathers all pages.
 */
using RalreTia.Services.Resource.Core.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface ICollectionPage<T> : IList<T> where T : ModelBase, new()
    {
        IList<T> CurrentPage { get; }

        IDictionary<string, object> AdditionalData { get; set; }

        IQueryableEntityCollectionRequest<T> NextPageRequest { get; }

        void InitializeNextPageRequest(IEntityClient client, QueryOptions nextPageOptions);

        Task<IEnumerable<T>> ResolveAllPagesAsync();
    }
}
