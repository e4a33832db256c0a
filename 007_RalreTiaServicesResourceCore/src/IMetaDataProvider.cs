/*
 * Disposable back end that fetches metadata of a BaseMetaData type T, given the authentication
 * provider, query options and a cancellation token.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface IMetaDataProvider : IDisposable
    {
        Task<T> GetMetaDataAsync<T>(IAuthenticationProvider authenticationProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : BaseMetaData, new();
    }
}
