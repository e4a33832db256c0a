namespace RalreTia.Retry
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A message handler that sends each request on to its inner handler through a retry handler,
    /// so transient failures are retried. One instance may serve several clients.
    /// </summary>
    public class HttpRetryMessageHandler : System.Net.Http.DelegatingHandler
    {
        private readonly DelegatingHandler _retryHandler;

        public HttpRetryMessageHandler(DelegatingHandler retryHandler)
        {
            _retryHandler = retryHandler ?? throw new ArgumentNullException(nameof(retryHandler));
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return _retryHandler.SendAsync(request, base.SendAsync, cancellationToken);
        }
    }
}
