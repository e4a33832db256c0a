using Microsoft.Graph;
using RalreTia.Services.Resource.Core;
using System;
using System.Net.Http;
using IAuthenticationProvider = RalreTia.Services.Resource.Core.IAuthenticationProvider;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Holds the client factory and message handler of a Graph-backed provider, and builds a client
    /// for each call from the details its authentication provider fills in.
    /// </summary>
    public abstract class BaseProvider<TFactory> : IDisposable where TFactory : IGraphServiceClientFactory
    {
        protected readonly TFactory _graphServiceClientFactory;
        protected readonly HttpMessageHandler _httpMessageHandler;

        public BaseProvider(TFactory graphServiceClientFactory, HttpMessageHandler httpMessageHandler)
        {
            if (graphServiceClientFactory == null)
            {
                throw new ArgumentNullException(nameof(graphServiceClientFactory));
            }

            _graphServiceClientFactory = graphServiceClientFactory;
            _httpMessageHandler = httpMessageHandler;
        }

        /// <summary>
        /// The client does not own the handler, since one handler may be shared by several
        /// providers.
        /// </summary>
        protected IGraphServiceClient PrepareClient(out RequestDetails details, IAuthenticationProvider authProvider)
        {
            if (authProvider is null)
            {
                throw new ArgumentNullException(nameof(authProvider));
            }

            details = AuthenticateRequest(authProvider);

            return _graphServiceClientFactory.CreateNewClient(details, _httpMessageHandler, false);
        }

        private RequestDetails AuthenticateRequest(IAuthenticationProvider authenticationProvider)
        {
            var requestDetails = new RequestDetails();

            authenticationProvider.AuthenticateRequest(requestDetails);

            return requestDetails;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Only a flag is set; the handler and the factory belong to whoever created them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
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
