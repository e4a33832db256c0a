namespace RalreTia.Retry
{
    /// <summary>
    /// The retry rules for calls to the Graph service: the transient HTTP failures of
    /// <see cref="HttpRetryStrategy"/>, among them throttling (429) and an unavailable service (503).
    /// </summary>
    public class GraphRetryStrategy : HttpRetryStrategy
    {
        public GraphRetryStrategy(BackOffStrategy strategy, int retryCount, double waitSeconds)
            : base(strategy, retryCount, waitSeconds)
        {
        }
    }
}
