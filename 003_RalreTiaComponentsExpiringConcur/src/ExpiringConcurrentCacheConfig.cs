using Newtonsoft.Json;
using System;

namespace RalreTia.Components.ExpiringConcurrentCache
{
    /// <summary>
    /// Stores ExpiringConcurrentCache configuration.
    /// </summary>
    /// <seealso cref="BaseConfig" />
    public class ExpiringConcurrentCacheConfig : BaseConfig
    {
        /// <summary>
        /// The setting names double as the storage keys used by GetValueWithDefault and SetValue,
        /// so renaming a constant changes where the value is read and written.
        /// </summary>
        private const string CACHE_TTL_MS = nameof(CACHE_TTL_MS);
        private const string CACHE_INTERVAL_MS = nameof(CACHE_INTERVAL_MS);

        /// <summary>
        /// Gets or sets the time to live in ms.
        /// </summary>
        /// <value>
        /// The ttl.
        /// </value>
        [JsonProperty(PropertyName = "ttl")]
        private double TtlMs
        {
            get
            {
                // With no stored value the TTL is 240 ms.
                return GetValueWithDefault<double>(CACHE_TTL_MS, 240);
            }
            set
            {
                SetValue<double>(CACHE_TTL_MS, value);
            }
        }

        /// <summary>
        /// Gets the timespan version of TtlMs.
        /// </summary>
        /// <value>
        /// The TTL.
        /// </value>
        public TimeSpan Ttl
        {
            get
            {
                var ms = TtlMs;

                // Values below 1 ms, including zero and negatives, and values too large for a
                // TimeSpan all mean "never expire", so Ttl returns TimeSpan.MaxValue instead of
                // throwing.
                if (ms < 1 || ms >= TimeSpan.MaxValue.TotalMilliseconds)
                {
                    return TimeSpan.MaxValue;
                }

                return TimeSpan.FromMilliseconds(ms);
            }
            set
            {
                // TimeSpan.MaxValue round-trips through its millisecond count and falls back into
                // the never-expire branch of the getter.
                TtlMs = value.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets or sets the interval between timed clean runs of the cache to remove expired entries.
        /// </summary>
        /// <value>
        /// The timer interval MS.
        /// </value>
        [JsonProperty(PropertyName = "interval")]
        public int TimerIntervalMS
        {
            get
            {
                return GetValueWithDefault<int>(CACHE_INTERVAL_MS, 10000);
            }
            set
            {
                SetValue<int>(CACHE_INTERVAL_MS, value);
            }
        }

        /// <summary>
        /// Validates Config.
        /// </summary>
        public override void Validate()
        {
            // Intervals below 100 ms are raised to 100, so the sweep never runs more often than
            // ten times a second; zero or negative input also ends up as 100.
            if (TimerIntervalMS < 100)
            {
                TimerIntervalMS = 100;
            }
        }
    }
}
