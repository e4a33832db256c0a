namespace RalreTia.TransientFaultHandling
{
    /// <summary>
    /// Enumerator representing the different type of interval provider strategy
    /// </summary>
    public enum RetryStrategy
    {
        /// <summary>
        /// Starts at 1, so an unset value (0) matches no member.
        /// </summary>
        Linear = 1,
        ExponentialBackOff = 2
    }
}
