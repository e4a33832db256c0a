/*
 * Ways to grow the wait between retries: linear, exponential, or exponential with randomness.
 */
namespace RalreTia.Retry
{
    public enum BackOffStrategy
    {
        Linear,
        Exponential,
        ExponentialWithRandomness
    }
}
