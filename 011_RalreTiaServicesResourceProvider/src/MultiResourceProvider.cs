/*
 * Every data operation follows the same two steps: it resolves a provider through GetProviderAsync
 * and FindProviderAsync, then forwards its own arguments unchanged. The lookup fills a fresh
 * RequestDetails only to read the group id for the cache key. The cache stores an index into the
 * providers array, not the provider itself. Disposal is passed on to the wrapped providers.
 */
using RalreTia.Components;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Model.MetaData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Serves each call from one of several providers: the first, in the order given, that is
    /// authorised for the entity type, that is whose store for the type exists (a workbook, a list).
    /// The choice is kept in the cache per group and type.
    /// </summary>
    public class MultiResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Holds provider indexes under keys built from this class name, the group id and the
        /// entity type. Because the cache is supplied from outside, a stored index is range-checked
        /// before use.
        /// </summary>
        private readonly ICache _cache;
        /// <summary>
        /// Order decides the choice: an earlier provider wins when several are authorised. Index 0
        /// is also the fallback when none is.
        /// </summary>
        private readonly IResourceProvider[] _providers;

        public MultiResourceProvider(ICache cache, params IResourceProvider[] providers)
        {
            _cache = cache ?? throw new ArgumentNullException(nameof(cache));
            // An empty array would make the _providers[0] fallback throw. A null entry would fail
            // in the search loop or in Dispose, so both are rejected here.
            if (providers == null || providers.Length == 0 || providers.Any(p => p == null))
            {
                throw new ArgumentNullException(nameof(providers));
            }

            _providers = providers;
        }

        public async Task<IEnumerable<T>> AddAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var provider = await GetProviderAsync<T>(authProvider, cancellationToken);
            return await provider.AddAsync(authProvider, entities, queryOptions, cancellationToken);
        }

        public async Task DeleteAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var provider = await GetProviderAsync<T>(authProvider, cancellationToken);
            await provider.DeleteAsync(authProvider, entities, id, queryOptions, cancellationToken);
        }

        public async Task<IEnumerable<T>> UpdateAsync<T>(IAuthenticationProvider authProvider, IEnumerable<T> entities, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var provider = await GetProviderAsync<T>(authProvider, cancellationToken);
            return await provider.UpdateAsync(authProvider, entities, id, queryOptions, cancellationToken);
        }

        public async Task<T> GetAsync<T>(IAuthenticationProvider authProvider, string id, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var provider = await GetProviderAsync<T>(authProvider, cancellationToken);
            return await provider.GetAsync<T>(authProvider, id, queryOptions, cancellationToken);
        }

        public async Task<IEnumerable<T>> GetAllAsync<T>(IAuthenticationProvider authProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            var provider = await GetProviderAsync<T>(authProvider, cancellationToken);
            return await provider.GetAllAsync<T>(authProvider, queryOptions, cancellationToken);
        }

        /// <summary>
        /// The lookup uses the metadata type itself, so its choice is cached under its own key,
        /// apart from the record types.
        /// </summary>
        public async Task<T> GetMetaDataAsync<T>(IAuthenticationProvider authenticationProvider, QueryOptions queryOptions, CancellationToken cancellationToken) where T : BaseMetaData, new()
        {
            var provider = await GetProviderAsync<T>(authenticationProvider, cancellationToken);
            return await provider.GetMetaDataAsync<T>(authenticationProvider, queryOptions, cancellationToken);
        }

        /// <summary>
        /// True when any of the providers is authorised for T.
        /// </summary>
        public async Task<bool> IsAuthorised<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            // This goes through the same search, so a true result also stores the chosen index in
            // the cache.
            return await FindProviderAsync<T>(authProvider, cancellationToken) != null;
        }

        /// <summary>
        /// The provider for T. When none is authorised the first is used, and its own refusal
        /// reaches the caller.
        /// </summary>
        private async Task<IResourceProvider> GetProviderAsync<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            return await FindProviderAsync<T>(authProvider, cancellationToken) ?? _providers[0];
        }

        /// <summary>
        /// Only a found provider is cached, so a store added later is seen on a later call.
        /// </summary>
        private async Task<IResourceProvider> FindProviderAsync<T>(IAuthenticationProvider authProvider, CancellationToken cancellationToken)
        {
            // The check sits here because every public method reaches this point before any
            // provider is called.
            if (authProvider is null)
            {
                throw new ArgumentNullException(nameof(authProvider));
            }

            // Authenticating here is needed only to read GroupId. The chosen provider
            // authenticates again with the same authProvider.
            var details = new RequestDetails();
            authProvider.AuthenticateRequest(details);
            // For example, group id "42" and type Ns.Contact give
            // "MultiResourceProvider:42:Ns.Contact". A null GroupId leaves the middle segment
            // empty.
            var key = $"{typeof(MultiResourceProvider).Name}:{details.GroupId}:{typeof(T).FullName}";

            // The key names no instance, so an index stored by an instance with more providers
            // could point past this array. Such an entry falls through to a new search, and the
            // result then overwrites it.
            if (_cache.TryGet(key, out int index) && index >= 0 && index < _providers.Length)
            {
                return _providers[index];
            }

            // Providers are asked one at a time and the loop stops at the first true. With three
            // providers where only the third is authorised, all three are asked and index 2 is
            // cached.
            for (var i = 0; i < _providers.Length; i++)
            {
                if (await _providers[i].IsAuthorised<T>(authProvider, cancellationToken))
                {
                    _cache.AddOrUpdate(key, i);
                    return _providers[i];
                }
            }

            // A null result is not cached, so the full search runs again on each call until some
            // provider is authorised.
            return null;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Disposes each provider once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose do nothing, so each provider is disposed once.
            if (!disposedValue)
            {
                // With disposing false nothing is released, since the providers are managed
                // objects.
                if (disposing)
                {
                    foreach (var provider in _providers)
                    {
                        provider.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
