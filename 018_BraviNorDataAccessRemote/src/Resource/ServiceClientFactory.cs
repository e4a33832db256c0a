using RalreTia.Components;
using RalreTia.Components.ExpiringConcurrentCache;
using RalreTia.Retry;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Request;
using RalreTia.Services.Schema.Overdrive;
using BraviNor.Common.ExtensionMethods;
using BraviNor.DataAccess.Remote.Resource.Interfaces;
using BraviNor.Model.Authentication;
using BraviNor.Model.Transaction;
using BraviNor.Model.Utils;
using System;
using System.Linq;

namespace BraviNor.DataAccess.Remote.Resource
{
    /// <summary>
    /// Factory for creating Sage resource service clients (i.e. Graph)
    /// </summary>
    public class ServiceClientFactory : IServiceClientFactory
    {
        #region Constants

        /// <summary>
        /// Default cache expiration for the Sage resource service client cache.
        /// </summary>
        private static readonly TimeSpan _defaultCacheExpiry = TimeSpan.FromMinutes(50);

        /// <summary>
        /// How often to perform cache cleanup on the Sage resource service client cache.
        /// </summary>
        private static readonly int _cacheCleanupIntervalMs = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;

        #endregion Constants

        #region Nested Classes

        /// <summary>
        /// Singleton wrapper for ensuring thread-safe construction of our cache.
        /// </summary>
        private sealed class ServiceClientCache
        {
            #region Public members

            /// <summary>
            /// Get the singleton instance of the Graph service client cache.
            /// </summary>
            public static ExpiringConcurrentCache Instance
            {
                // The lock makes creation and reads agree, so concurrent callers share one cache.
                get
                {
                    lock (_lock)
                    {
                        if (_cache == null)
                        {
                            _cache = new ExpiringConcurrentCache(_defaultCacheExpiry, _cacheCleanupIntervalMs);
                        }

                        return _cache;
                    }
                }
            }

            /// <summary>
            /// Destroys our cache instance, if allocated.
            /// </summary>
            public static void DestroyInstance()
            {
                // This runs without the lock, so a caller racing with it may still hold the cache
                // being disposed.
                try
                {
                    // Clearing the field before disposing means the next Instance call builds a
                    // fresh cache instead of returning a disposed one.
                    var currentToDispose = _cache;

                    _cache = null;

                    currentToDispose?.Dispose();
                }
                catch (Exception)
                { }
            }

            #endregion Public members

            #region Private members

            private static readonly object _lock = new object();
            private static ExpiringConcurrentCache _cache = null;

            #endregion Private members
        }

        #endregion Nested Classes

        #region Private members

        private static readonly int _graphRetryAttemptCount = 5;
        /// <summary>
        /// With linear backoff and 5 attempts the waits grow in 4 second steps.
        /// </summary>
        private static readonly double _graphRetryStrategyWaitSeconds = 4;

        /// <summary>
        /// The setting that names the schema store's base URI; the schema config reads the same key.
        /// </summary>
        private const string _schemaBaseUriSetting = "BASE_SCHEMA_URI";

        #endregion Private members

        #region IServiceClientFactory Implementation

        /// <summary>
        /// Clear the Sage resource service client cache.
        /// </summary>
        public static void ClearServiceClientCache()
        {
            try
            {
                // Failures while clearing are swallowed, so callers can clear at any time without
                // handling errors.
                ServiceClientCache.DestroyInstance();
            }
            catch (Exception) 
            { }
        }

        /// <summary>
        /// Build a Sage resource service client for use in CRUD data access component.
        /// </summary>
        /// <param name="authContext">Associated authentication details for ensuring data is properly scoped.</param>
        /// <returns>The application resource service client.</returns>
        public IServiceClient BuildServiceClient(ResourceAuthenticationContext authContext)
        {
            if (authContext == null) throw new ArgumentNullException(nameof(authContext));

            try
            {
                // A cached client is reused for the same group and user, with its credentials taken
                // from this context.
                if (TryGetClientFromCache(authContext, out var serviceClient))
                {
                    serviceClient.AuthenticationProvider = CreateAuthenticationProvider(authContext);

                    return serviceClient;
                }

                serviceClient = RalreTia.Services.Resource.Interop.ServiceClientFactory.InitializeServiceClient(
                    new GraphRetryStrategy(strategy: BackOffStrategy.Linear,
                                           retryCount: _graphRetryAttemptCount,
                                           waitSeconds: _graphRetryStrategyWaitSeconds),
                    new OverdriveSchemaConfig() { BaseUri = new Uri(ConfigurationValueResolver.ResolveConfigurationValue(_schemaBaseUriSetting, "https://schemas.ledgerhost.example")), DefaultSchema = "sage-50-gb-accounts" },
                    TimeSpan.FromMinutes(10));
                // The delegate reads the auth context captured when the client was built; a later
                // cache hit replaces it with that call's context.
                serviceClient.AuthenticationProvider = CreateAuthenticationProvider(authContext);

                // Cache failures are ignored here, so a client is still returned even when it
                // could not be cached.
                AttemptToUpdateCache(authContext, serviceClient);

                return serviceClient;
            }
            catch (Exception e)
            {
                // Any failure, including client setup, is wrapped so callers see a single
                // exception type.
                throw new ApplicationException("Failed to build service client", e);
            }
        }

        /// <summary>
        /// The credentials a client sends are read from the given context.
        /// </summary>
        private static DelegateAuthenticationProvider CreateAuthenticationProvider(ResourceAuthenticationContext authContext)
        {
            return new DelegateAuthenticationProvider(async (authDetails) =>
            {
                authDetails.AccessToken = authContext.Token;
                authDetails.ClientId = authContext.ClientId;
                authDetails.GroupId = authContext.GroupId;
                authDetails.UserEmail = authContext.UserEmail;
            });
        }

        /// <summary>
        /// Attempts to update the cache with a new instance of a client.
        /// </summary>
        /// <param name="authContext">Associated authentication details for ensuring data is properly scoped.</param>
        /// <param name="serviceClient">The service client we're caching.</param>
        private void AttemptToUpdateCache(ResourceAuthenticationContext authContext, IServiceClient serviceClient)
        {
            try
            {
                var cacheKey = BuildCacheKey(authContext);

                if (serviceClient != null)
                {
                    ServiceClientCache.Instance.AddOrUpdate(cacheKey, serviceClient);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attempt to get the service client from the service client cache.
        /// </summary>
        /// <param name="authContext">Associated authentication details for ensuring data is properly scoped.</param>
        /// <param name="serviceClient">The found service client if present, otherwise null.</param>
        /// <returns>True if we retrieved the service client from cache, otherwise false.</returns>
        private bool TryGetClientFromCache(ResourceAuthenticationContext authContext, out IServiceClient serviceClient)
        {
            serviceClient = null;

            try
            {
                var cacheKey = BuildCacheKey(authContext);

                // A cached null entry counts as a miss, so a new client is built.
                if (ServiceClientCache.Instance.TryGet(cacheKey, out serviceClient) && serviceClient != null)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Lookup errors are swallowed and treated as a miss.
                e.ToString();
            }

            return false;
        }

        /// <summary>
        /// Build a cache key for the specified authentication context.
        /// </summary>
        /// <param name="authContext">Associated authentication details for ensuring data is properly scoped.</param>
        /// <returns>The formatted cache key string.</returns>
        private string BuildCacheKey(ResourceAuthenticationContext authContext)
        {
            // Client id and token are not part of the key; for example group "g1" and user "a@b"
            // give "g1:a@b" for any token.
            return $"{authContext.GroupId}:{authContext.UserEmail}";
        }

        #endregion IServiceClientFactory Implementation
    }
}
