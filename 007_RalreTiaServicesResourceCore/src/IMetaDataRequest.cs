/*
 * Request that fetches one BaseMetaData object of type T, with or without a cancellation token.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface IMetaDataRequest<T> : IBaseRequest where T : BaseMetaData
    {
        Task<T> GetAsync();

        Task<T> GetAsync(CancellationToken cancellationToken);
    }
}
