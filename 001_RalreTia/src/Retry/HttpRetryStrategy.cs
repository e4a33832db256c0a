namespace RalreTia.Retry
{
    using System;
    using System.Net;
    using System.Net.Http;

    /// <summary>
    /// When an HTTP call counts as a transient failure, how many times it is retried, and how long
    /// to wait before each retry.
    /// </summary>
    public class HttpRetryStrategy
    {
        private static readonly Random _random = new Random();

        public HttpRetryStrategy(BackOffStrategy strategy, int retryCount, double waitSeconds)
        {
            if (retryCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount));
            }

            if (waitSeconds < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(waitSeconds));
            }

            Strategy = strategy;
            RetryCount = retryCount;
            WaitSeconds = waitSeconds;
        }

        public BackOffStrategy Strategy { get; }

        /// <summary>
        /// Retries after the first attempt, so a call is sent at most RetryCount + 1 times.
        /// </summary>
        public int RetryCount { get; }

        public double WaitSeconds { get; }

        /// <summary>
        /// Request timeout, throttling and server errors are transient.
        /// </summary>
        public virtual bool IsTransient(HttpResponseMessage response)
        {
            var status = (int)response.StatusCode;
            return response.StatusCode == HttpStatusCode.RequestTimeout
                || status == 429
                || status >= 500;
        }

        /// <summary>
        /// A failure to reach the service is transient.
        /// </summary>
        public virtual bool IsTransient(Exception exception)
        {
            return exception is HttpRequestException;
        }

        /// <summary>
        /// The wait before retry number retryNumber (1 for the first retry). Linear grows by
        /// WaitSeconds each retry (4s, 8s, 12s for 4 seconds); Exponential doubles (4s, 8s, 16s);
        /// ExponentialWithRandomness doubles and varies each wait by up to a fifth either way.
        /// </summary>
        public virtual TimeSpan GetWaitTime(int retryNumber)
        {
            double seconds;
            switch (Strategy)
            {
                case BackOffStrategy.Exponential:
                    seconds = WaitSeconds * Math.Pow(2, retryNumber - 1);
                    break;
                case BackOffStrategy.ExponentialWithRandomness:
                    double factor;
                    lock (_random)
                    {
                        factor = 0.8 + (_random.NextDouble() * 0.4);
                    }
                    seconds = WaitSeconds * Math.Pow(2, retryNumber - 1) * factor;
                    break;
                default:
                    seconds = WaitSeconds * retryNumber;
                    break;
            }

            return TimeSpan.FromSeconds(seconds);
        }
    }
}
