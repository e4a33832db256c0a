using RalreTia.Components;
using RalreTia.Components.ExpiringConcurrentCache;
using RalreTia.Components.Validation.Providers;
using RalreTia.Http;
using RalreTia.Retry;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Provider.Artefacts.Providers;
using RalreTia.Services.Resource.Provider.Excel;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Sharepoint;
using RalreTia.Services.Resource.Request;
using RalreTia.Services.Schema;
using RalreTia.Services.Schema.AzureBlobStorage;
using RalreTia.Services.Schema.Overdrive;
using System;
using System.Net.Http;

namespace RalreTia.Services.Resource.Interop
{
    /// <summary>
    /// Each overload differs only in whether retries are used and whether the cache is given an
    /// expiry time.
    /// </summary>
    public static class ServiceClientFactory
    {
        /// <summary>
        /// Returns a client for interacting with the Overdrive service.
        /// Only suitable for short running console applications.
        /// </summary>
        public static IServiceClient InitializeServiceClient(HttpRetryStrategy retryStrategy, OverdriveSchemaConfig schemaConfig)
            => CreateClient(retryStrategy, schemaConfig, new ExpiringConcurrentCache());

        /// <summary>
        /// Returns a client for interacting with the Overdrive service.
        /// Only suitable for short running console applications.
        /// </summary>
        public static IServiceClient InitializeServiceClient(HttpRetryStrategy retryStrategy, OverdriveSchemaConfig schemaConfig, TimeSpan cacheExpiryTime)
            => CreateClient(retryStrategy, schemaConfig, new ExpiringConcurrentCache(cacheExpiryTime));

        /// <summary>
        /// Returns a client for interacting with the Overdrive service.
        /// Only suitable for short running console applications.
        /// </summary>
        public static IServiceClient InitializeServiceClient(OverdriveSchemaConfig schemaConfig)
            => CreateClient(null, schemaConfig, new ExpiringConcurrentCache());

        /// <summary>
        /// Returns a client for interacting with the Overdrive service.
        /// Only suitable for short running console applications.
        /// </summary>
        public static IServiceClient InitializeServiceClient(OverdriveSchemaConfig schemaConfig, TimeSpan cacheExpiryTime)
            => CreateClient(null, schemaConfig, new ExpiringConcurrentCache(cacheExpiryTime));

        /// <summary>
        /// Every provider and the schema service receive the same cache, so schemas and resources
        /// are stored in one expiring store whose lifetime matches the returned client.
        /// </summary>
        private static IServiceClient CreateClient(HttpRetryStrategy retryStrategy, OverdriveSchemaConfig schemaConfig, ICache cache)
        {
            // The schema service is built first because both providers and the validating layer
            // need it.
            var schemaService = new OverdriveSchema(new AzureBlobStorageProvider(), cache, schemaConfig);

            SharepointProvider sp;
            ExcelProvider xl;
            // A null strategy means no retries: providers are built without a message handler
            // rather than with a retry handler that does nothing.
            if (retryStrategy != null)
            {
                // One handler instance is shared by both providers, so spreadsheet and team-site
                // requests go through the same retry pipeline built from retryStrategy.
                var httpRetryMessageHandler = new HttpRetryMessageHandler(new Retry.DelegatingHandler(retryStrategy));
                sp = new SharepointProvider(httpRetryMessageHandler, schemaService, cache);
                xl = new ExcelProvider(httpRetryMessageHandler, schemaService, cache);
            }
            else
            {
                sp = new SharepointProvider(schemaService, cache);
                xl = new ExcelProvider(schemaService, cache);
            }

            // Spreadsheet and team-site sources are combined behind one provider, and the
            // validating layer wraps that combination so every source is checked against the
            // schema.
            var graph = new MultiResourceProvider(cache, xl, sp);

            var validatingProvider = new ValidatingResourceProvider(graph, schemaService, cache);

            var onedriveProvider = new OneDriveProvider();

            return new ServiceClient(validatingProvider, onedriveProvider);
        }
    }
}
