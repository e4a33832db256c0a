/*
 * Checks that the retry handler sends a request again after a transient or throttled answer, and
 * passes any other failure straight back. An inner handler fails only the first call. The strategy
 * waits zero seconds, so the retried cases finish without delay.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Retry;
using Xunit;

namespace BraviNor.Tests.Part001
{
    public class RetryTests
    {
        /// <summary>Answers the first request with the given status and every later one with 200.</summary>
        private class FailingOnce : HttpMessageHandler
        {
            private readonly HttpStatusCode _first;
            /// <summary>
            /// Counts every request the handler receives, which tells one send from two.
            /// </summary>
            public int Attempts;

            public FailingOnce(HttpStatusCode first) => _first = first;

            /// <summary>
            /// Only the first request makes ++Attempts equal 1, so only that one gets the failing
            /// status.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(++Attempts == 1 ? _first : HttpStatusCode.OK));
        }

        [Theory]
        [InlineData(HttpStatusCode.ServiceUnavailable, 2, HttpStatusCode.OK)]   // transient: sent again
        [InlineData((HttpStatusCode)429, 2, HttpStatusCode.OK)]                 // throttled: sent again
        [InlineData(HttpStatusCode.NotFound, 1, HttpStatusCode.NotFound)]       // not transient: answered as it is
        public async Task RetryMessageHandler_SendsATransientFailureAgain(HttpStatusCode first, int attempts, HttpStatusCode answer)
        {
            var inner = new FailingOnce(first);
            // Three retries are allowed, but each case needs at most one, since every answer after
            // the first is 200.
            var handler = new HttpRetryMessageHandler(new RalreTia.Retry.DelegatingHandler(new GraphRetryStrategy(strategy: BackOffStrategy.Linear, retryCount: 3, waitSeconds: 0)))
            {
                InnerHandler = inner
            };

            var response = await new HttpClient(handler).GetAsync("http://127.0.0.1:9/item");

            Assert.Equal(answer, response.StatusCode);
            Assert.Equal(attempts, inner.Attempts);
        }
    }
}
