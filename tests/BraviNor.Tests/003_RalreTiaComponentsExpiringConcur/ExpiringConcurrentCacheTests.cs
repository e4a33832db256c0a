/*
 * Checks the expiring cache through its public calls: adding, reading, updating and removing
 * entries; expiry by TTL and the timer sweep; refusal of duplicates, missing keys, wrong types and
 * use after disposal; and how the config's Validate clamps its values. Initialise reads the
 * process-wide EXPIRING_CACHE_CONFIG variable, so those tests sit in a separate class in the
 * "Process state" collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Components.ExpiringConcurrentCache;
using Xunit;

namespace BraviNor.Tests.Part003
{
    public class ExpiringConcurrentCacheTests
    {
        // --- jobs ---

        [Fact]
        public void Cache_AddsGetsUpdatesRemovesAndClears()
        {
            using var cache = new ExpiringConcurrentCache();

            cache.Add("a", "one");
            cache.Add("b", 2, TimeSpan.FromMinutes(5));
            Assert.Equal("one", cache.Get<string>("a"));
            Assert.True(cache.TryGet<int>("b", out var b));
            Assert.Equal(2, b);

            // AddOrUpdate replaces an existing key and inserts a new one, and values of different
            // types sit side by side.
            cache.AddOrUpdate("a", "uno");
            cache.AddOrUpdate("c", 3.5);
            Assert.Equal("uno", cache.Get<string>("a"));
            Assert.Equal(3.5, cache.Get<double>("c"));

            Assert.True(cache.Remove("a"));
            Assert.False(cache.ContainsKey("a"));

            cache.Clear();
            Assert.False(cache.ContainsKey("b"));
            Assert.False(cache.ContainsKey("c"));
        }

        [Fact]
        public void Cache_EntriesExpireAfterTheirTtl_TheSweepRemovesThem_AddOrUpdateRenewsThem()
        {
            using var cache = new ExpiringConcurrentCache(TimeSpan.FromMinutes(5), 100);
            // Only "short" has a TTL of its own, 250 ms, so it alone should leave during the test.
            cache.Add("short", "x", TimeSpan.FromMilliseconds(250));
            cache.Add("long", "y");
            Assert.True(cache.ContainsKey("short"));

            // The sweep runs on a timer; a busy thread pool can hold it back.
            SpinWait.SpinUntil(() => cache.Cast<KeyValuePair<string, object>>().Count() == 1, TimeSpan.FromSeconds(10));

            // Once the enumeration shows one entry, lookups also miss the expired key, and
            // enumeration lists only "long".
            Assert.False(cache.ContainsKey("short"));
            Assert.False(cache.TryGet<string>("short", out _));
            Assert.Equal("y", cache.Get<string>("long"));
            Assert.Equal(new[] { "long" }, cache.Cast<KeyValuePair<string, object>>().Select(p => p.Key));
            // AddOrUpdate resets the TTL as well: after 1 ms and a 20 ms sleep "long" is treated
            // as expired, and a fresh one-minute TTL brings it back with the new value.
            cache.AddOrUpdate("long", "z", TimeSpan.FromMilliseconds(1));
            Thread.Sleep(20);
            Assert.False(cache.ContainsKey("long"));
            cache.AddOrUpdate("long", "new", TimeSpan.FromMinutes(1));
            Assert.Equal("new", cache.Get<string>("long"));
        }

        // --- rules and error paths ---

        [Fact]
        public void Cache_DuplicateAddMissingKeyWrongTypeAndDisposal_AreRefused()
        {
            var cache = new ExpiringConcurrentCache();
            cache.Add("list", new List<int> { 1 });

            // A second Add on the same key throws and keeps the first value, the one-item list.
            Assert.Throws<ArgumentException>(() => cache.Add("list", new List<int>()));
            // Get accepts any type the value casts to, here IEnumerable<int> for a List<int>.
            Assert.Single(cache.Get<IEnumerable<int>>("list"));
            Assert.Throws<KeyNotFoundException>(() => cache.Get<int>("missing"));
            // Asking for an incompatible type throws, while TryGet returns false and sets the out
            // value to null.
            Assert.Throws<InvalidCastException>(() => cache.Get<string>("list"));
            Assert.False(cache.TryGet<string>("list", out var text));
            Assert.Null(text);
            Assert.False(cache.Remove("missing"));

            // After Dispose, writes and reads both throw ObjectDisposedException.
            cache.Dispose();
            Assert.Throws<ObjectDisposedException>(() => cache.Add("k", 1));
            Assert.Throws<ObjectDisposedException>(() => cache.TryGet<int>("list", out _));
        }

        /// <summary>
        /// Worked cases: -5 ms and 0.5 ms are under one millisecond, so Validate turns them into
        /// TimeSpan.MaxValue, meaning no expiry. Intervals -1 and 99 are raised to 100, while 1500
        /// ms and 250 stay as given.
        /// </summary>
        [Theory]
        [InlineData(-5, -1, double.PositiveInfinity, 100)]
        [InlineData(0.5, 99, double.PositiveInfinity, 100)]
        [InlineData(1500, 250, 1500, 250)]
        public void Config_TtlUnderOneMsNeverExpires_AndValidateRaisesTheSweepIntervalTo100Ms(double ttlMs, int interval, double expectedTtlMs, int expectedInterval)
        {
            var config = new ExpiringConcurrentCacheConfig { Ttl = TimeSpan.FromMilliseconds(ttlMs), TimerIntervalMS = interval };

            config.Validate();

            // Infinity in the data means TimeSpan.MaxValue, since an attribute cannot hold a
            // TimeSpan.
            Assert.Equal(double.IsInfinity(expectedTtlMs) ? TimeSpan.MaxValue : TimeSpan.FromMilliseconds(expectedTtlMs), config.Ttl);
            Assert.Equal(expectedInterval, config.TimerIntervalMS);
        }
    }

    /// <summary>
    /// Initialise reads the process-wide EXPIRING_CACHE_CONFIG variable.
    /// </summary>
    [Collection("Process state")]
    public class ExpiringConcurrentCacheInitialiseTests
    {
        /// <summary>
        /// Hands the transform an empty section, so only the environment variable supplies settings.
        /// </summary>
        private sealed class TransformingProvider : IConfigurationProvider
        {
            public Task LoadConfigurationAsync() => Task.CompletedTask;
            /// <summary>
            /// A call to any other member throws, so the test fails at once if Initialise takes
            /// another path.
            /// </summary>
            public void AddConfig(string configSection, BaseConfig config) => throw new NotSupportedException();
            /// <summary>
            /// Passes an empty JObject to the transform.
            /// </summary>
            public T GetConfig<T>(string configSection, Func<JObject, T> transform) where T : BaseConfig => transform(new JObject());
            public T GetConfig<T>(string configSection) where T : BaseConfig => throw new NotSupportedException();
        }

        private static void InitialiseWith(ExpiringConcurrentCache cache, string json)
        {
            Environment.SetEnvironmentVariable(ExpiringConcurrentCache.ConfigEnvironmentVariable, json);
            try
            {
                cache.Initialise(new TransformingProvider());
            }
            finally
            {
                // Cleared in finally, so a failing Initialise does not leave the variable set for
                // later tests.
                Environment.SetEnvironmentVariable(ExpiringConcurrentCache.ConfigEnvironmentVariable, null);
            }
        }

        /// <summary>
        /// Valid JSON gives a 5000 ms TTL, while a missing variable or text that is not JSON falls
        /// back to 240 ms. In every case Initialise empties the cache, so "k" is gone.
        /// </summary>
        [Theory]
        [InlineData("{\"ttl\": 5000, \"interval\": 200}", 5000)]
        [InlineData(null, 240)]
        [InlineData("not json", 240)]
        public void Initialise_TakesSettingsFromTheEnvironmentJsonOrDefaults_AndDropsEntries(string json, double expectedTtlMs)
        {
            using var cache = new ExpiringConcurrentCache();
            cache.Add("k", 1);

            InitialiseWith(cache, json);

            Assert.Equal(TimeSpan.FromMilliseconds(expectedTtlMs), cache.DefaultExpiryPeriod);
            Assert.False(cache.ContainsKey("k"));
        }

        [Fact]
        public void Initialise_WithoutProviderOrWithJsonNull_ThrowsArgumentNull()
        {
            using var cache = new ExpiringConcurrentCache();
            Assert.Throws<ArgumentNullException>(() => cache.Initialise(null));
            // The JSON literal "null" yields no settings and is refused just as a null provider
            // is.
            Assert.Throws<ArgumentNullException>(() => InitialiseWith(cache, "null"));
        }
    }
}
