/*
 * Disposable back end that performs entity operations for a ModelBase type T. Each call takes the
 * authentication provider, a cancellation token and, except IsAuthorised, query options. Add,
 * update and delete work on batches of entities, and update and delete also take a string id. Get
 * fetches one entity by id, and GetAllAsync fetches every entity. IsAuthorised checks access for
 * the given authentication, and its T carries no ModelBase constraint.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface IEntityProvider : IDisposable
    {
        Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task DeleteAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();
        
        Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task<T> GetAsync<T>(IAuthenticationProvider authProvider, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider authProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task<bool> IsAuthorised<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken);
    }
}
