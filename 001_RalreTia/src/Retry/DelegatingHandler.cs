namespace RalreTia.Retry
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using RalreTia.Extensions;

    /// <summary>
    /// Sends a request through a given send function and sends it again, after the strategy's
    /// wait, while the response or exception is transient and retries remain.
    /// </summary>
    public class DelegatingHandler
    {
        public DelegatingHandler(HttpRetryStrategy retryStrategy)
        {
            RetryStrategy = retryStrategy ?? throw new ArgumentNullException(nameof(retryStrategy));
        }

        public HttpRetryStrategy RetryStrategy { get; }

        /// <summary>
        /// Each retry sends a fresh copy of the request, since a sent message can't be sent again.
        /// The last transient response is returned as it is, and the last transient exception is
        /// thrown, once the retries are spent.
        /// </summary>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
                                                         Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> send,
                                                         CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (send == null)
            {
                throw new ArgumentNullException(nameof(send));
            }

            using (var original = await request.CloneAsync().ConfigureAwait(false))
            {
                var message = request;
                for (var retry = 0; ; retry++)
                {
                    if (retry > 0)
                    {
                        await Task.Delay(RetryStrategy.GetWaitTime(retry), cancellationToken).ConfigureAwait(false);
                        message = await original.CloneAsync().ConfigureAwait(false);
                    }

                    HttpResponseMessage response;
                    try
                    {
                        response = await send(message, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex) when (retry < RetryStrategy.RetryCount && !cancellationToken.IsCancellationRequested && RetryStrategy.IsTransient(ex))
                    {
                        continue;
                    }

                    if (retry >= RetryStrategy.RetryCount || !RetryStrategy.IsTransient(response))
                    {
                        return response;
                    }

                    response.Dispose();
                }
            }
        }
    }
}
