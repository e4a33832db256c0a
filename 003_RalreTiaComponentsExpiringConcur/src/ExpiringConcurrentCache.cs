using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreTia.Components.JsonNet.PrivateSettersContractResolvers;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace RalreTia.Components.ExpiringConcurrentCache
{
    /// <summary>
    /// A cache that will automatically purge expired data from the cache.
    /// </summary>
    /// <seealso cref="ICache" />
    public class ExpiringConcurrentCache : ICache, IEnumerable, IDisposable
    {
        /// <summary>
        /// The configuration section
        /// </summary>
        public const string ConfigSection = nameof(ExpiringConcurrentCache);

        /// <summary>
        /// The configuration environment variable
        /// </summary>
        public const string ConfigEnvironmentVariable = "EXPIRING_CACHE_CONFIG";

        /// <summary>
        /// The inner cache
        /// </summary>
        private ConcurrentDictionary<string, object> _innerCache;

        /// <summary>
        /// The expirations
        /// </summary>
        private ConcurrentDictionary<string, DateTime> _expirations;

        /// <summary>
        /// The expiry timer
        /// </summary>
        private Timer _expiryTimer;

        private ExpiringConcurrentCacheConfig _config;

        /// <summary>
        /// Gets the default expiry period.
        /// </summary>
        /// <value>
        /// The default expiry period.
        /// </value>
        public TimeSpan DefaultExpiryPeriod { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpiringConcurrentCache"/> class.
        /// Values will have max date time expiration.
        /// Cache will cleanup expired values every 10 seconds.
        /// </summary>
        public ExpiringConcurrentCache() : this(TimeSpan.MaxValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpiringConcurrentCache"/> class.
        /// Cache will cleanup expired values every 10 seconds.
        /// </summary>
        /// <param name="defaultExpiry">The default expiry.</param>
        public ExpiringConcurrentCache(TimeSpan defaultExpiry) : this(defaultExpiry, 10000)
        {
        }

        /// <summary>
        /// Returned by ConfigTransformer when neither the environment variable nor the base config
        /// holds usable settings, so settings then fall back to the config defaults.
        /// </summary>
        private readonly ExpiringConcurrentCacheConfig _defaultConfig = new ExpiringConcurrentCacheConfig();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpiringConcurrentCache"/> class.
        /// </summary>
        /// <param name="defaultExpiry">The default expiry.</param>
        /// <param name="cleanupTriggerInMs">The cleanup trigger in ms.</param>
        public ExpiringConcurrentCache(TimeSpan defaultExpiry, int cleanupTriggerInMs)
        {
            // The constructor arguments go through the config object so they get the same TTL
            // range handling and interval clamping as provider-supplied settings.
            _config = new ExpiringConcurrentCacheConfig();
            _config.Ttl = defaultExpiry;
            _config.TimerIntervalMS = cleanupTriggerInMs;
            _config.Validate();
            // OnInitialise starts the sweep timer, so the cache is live once the constructor
            // returns.
            OnInitialise();
        }
        /// <summary>
        /// Initialises the specified configuration provider.
        /// </summary>
        /// <param name="configProvider">The configuration provider.</param>
        /// <exception cref="ArgumentNullException">
        /// configProvider
        /// or
        /// _config
        /// </exception>
        public void Initialise(IConfigurationProvider configProvider)
        {
            if (configProvider == null)
            {
                throw new ArgumentNullException(nameof(configProvider));
            }

            // ConfigTransformer is passed so JSON from the environment variable can supply the
            // settings.
            _config = configProvider.GetConfig<ExpiringConcurrentCacheConfig>(ConfigSection, ConfigTransformer);

            if (_config == null)
            {
                throw new ArgumentNullException(nameof(_config));
            }

            // Validate must run before OnInitialise so the timer never starts with an interval
            // under 100 ms.
            _config.Validate();
            // Re-initialising replaces both dictionaries, so any entries added before this call
            // are dropped.
            OnInitialise();
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add<T>(string key, T value)
        {
            Add(key, value, DefaultExpiryPeriod);
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiry">The expiry.</param>
        public void Add<T>(string key, T value, TimeSpan expiry)
        {
            CheckForDisposed();
            // The value is stored before its expiry; a duplicate key throws here before any expiry
            // is written.
            AddValueToCache(key, value, _innerCache);

            var now = DateTime.UtcNow;

            // Potential exception here if expiry exceeds DateTime.MaxValue
            if (DoesExpiryExceedRange(now, expiry))
            {
                AddValueToCache(key, DateTime.MaxValue, _expirations);
                return;
            }

            AddValueToCache(key, now.Add(expiry), _expirations);
        }

        /// <summary>
        /// Adds or updates.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void AddOrUpdate<T>(string key, T value)
        {
            AddOrUpdate<T>(key, value, DefaultExpiryPeriod);
        }

        /// <summary>
        /// Adds or updates.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiry">The expiry.</param>
        public void AddOrUpdate<T>(string key, T value, TimeSpan expiry)
        {
            CheckForDisposed();

            DateTime expires;
            var now = DateTime.UtcNow;
            // Very long expiries, including the TimeSpan.MaxValue default, are stored as
            // DateTime.MaxValue so they never expire.
            if (DoesExpiryExceedRange(now, expiry))
            {
                expires = DateTime.MaxValue;
            }
            else
            {
                expires = DateTime.UtcNow.Add(expiry);
            }

            // Both dictionaries are updated separately, so another thread can briefly see the new
            // value with the old expiry.
            _innerCache.AddOrUpdate(key, value, (k, v) => value);
            _expirations.AddOrUpdate(key, expires, (k, v) => expires);
        }

        /// <summary>
        /// Clears this cache in entirity.
        /// </summary>
        /// <returns></returns>
        public void Clear()
        {
            CheckForDisposed();
            // Expirations are cleared first so a concurrent reader sees the key as invalid rather
            // than reading a value with no expiry.
            _expirations.Clear();
            _innerCache.Clear();
        }

        /// <summary>
        /// Determines whether the cache contains a value for this key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key contains key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(string key)
        {
            CheckForDisposed();
            // A key with no expiry entry, or whose expiry has passed, counts as missing even if
            // the sweep has not yet removed its value.
            if (!IsKeyStillValid(key))
            {
                return false;
            }

            return _innerCache.ContainsKey(key);
        }

        /// <summary>
        /// Retrieves the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        /// <exception cref="KeyNotFoundException"></exception>
        /// <exception cref="InvalidCastException"></exception>
        public T Get<T>(string key)
        {
            CheckForDisposed();
            if (!IsKeyStillValid(key))
            {
                throw new KeyNotFoundException(string.Format(ErrorConstants.ErrorKeyNotFound, key));
            }

            if (!_innerCache.TryGetValue(key, out object value))
            {
                throw new KeyNotFoundException(string.Format(ErrorConstants.ErrorKeyNotFound, key));
            }

            // A null stored value would throw NullReferenceException from GetType here; TryGet
            // turns that into false.
            if (typeof(T).IsAssignableFrom(value.GetType()))
            {
                // Assignability allows reading a value back as a base type or interface, not only
                // as its exact type.
                return (T)value;
            }

            throw new InvalidCastException(string.Format(ErrorConstants.ErrorTypeMismatch, key));
        }

        /// <summary>
        /// Attempts to retrieve the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if [try get] [the specified key]; otherwise, <c>false</c>.
        /// </returns>
        public bool TryGet<T>(string key, out T value)
        {
            CheckForDisposed();
            try
            {
                value = Get<T>(key);
                return true;
            }
            // Scoped to any resolution issues regarding the Get method
            catch
            {
            }

            value = default;
            return false;
        }

        /// <summary>
        /// Removes the key. Will not throw error if key is missing.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool Remove(string key)
        {
            CheckForDisposed();
            // The expiry entry is only removed when the value was removed, and the result is true
            // only if both removals succeeded.
            return _innerCache.TryRemove(key, out object value)
                    && _expirations.TryRemove(key, out DateTime expiration);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            CheckForDisposed();
            // Enumeration yields key/value pairs from the value dictionary, including entries that
            // have expired but have not yet been swept.
            return _innerCache.GetEnumerator();
        }

        /// <summary>
        /// Initializes the defaults.
        /// </summary>
        private void OnInitialise()
        {
            _innerCache = new ConcurrentDictionary<string, object>();
            _expirations = new ConcurrentDictionary<string, DateTime>();

            // On re-initialisation the previous timer is disposed so two sweeps never run side by
            // side.
            if (_expiryTimer != null)
            {
                _expiryTimer.Dispose();
            }

            // The first sweep runs one interval after start and then repeats every interval;
            // callbacks run on thread-pool threads.
            _expiryTimer = new Timer(CheckForExpirations, null, _config.TimerIntervalMS, _config.TimerIntervalMS);

            DefaultExpiryPeriod = _config.Ttl;
            TraceConfig();
        }

        /// <summary>
        /// Traces the config.
        /// </summary>
        private void TraceConfig()
        {
            var msg = $"Expiring Cache Config: TTL - {_config.Ttl} : Interval - {_config.TimerIntervalMS}";
            Console.WriteLine(msg);
            Trace.WriteLine(msg);
        }

        private ExpiringConcurrentCacheConfig ConfigTransformer(JObject baseConfig)
        {
            // When the variable is unset, string.Empty is passed on, so TryParseJsonConfig fails
            // and the base config is used.
            var jsonEnvironmentString = ConfigurationValueResolver.ResolveConfigurationValue(ConfigEnvironmentVariable, string.Empty);
            if (TryParseJsonConfig(jsonEnvironmentString, out ExpiringConcurrentCacheConfig config))
            {
                return config;
            }

            if (baseConfig != null)
            {
                var baseSettings = new JsonSerializerSettings
                {
                    ContractResolver = new PrivateSetterContractResolver()
                };
                var fromBase = baseConfig.ToObject<ExpiringConcurrentCacheConfig>(JsonSerializer.Create(baseSettings));
                if (fromBase != null)
                {
                    return fromBase;
                }
            }

            return _defaultConfig;
        }

        /// <summary>
        /// Returns false on empty or whitespace input and on invalid JSON, leaving config null.
        /// </summary>
        private bool TryParseJsonConfig(string json, out ExpiringConcurrentCacheConfig config)
        {
            config = default;

            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }

            var settings = new JsonSerializerSettings
            {
                ContractResolver = new PrivateSetterContractResolver()
            };

            try
            {
                // Input that parses to a null object, such as the JSON literal null, still returns
                // true, and the resulting null config is then rejected in Initialise.
                config = JsonConvert.DeserializeObject<ExpiringConcurrentCacheConfig>(json, settings);
                return true;
            }
            catch (JsonException)
            {
            }

            return false;
        }

        #region Private Methods

        /// <summary>
        /// Checks for disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        private void CheckForDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// Checks for expirations.
        /// </summary>
        /// <param name="state">The state.</param>
        private void CheckForExpirations(object state)
        {
            var now = DateTime.UtcNow;

            // The query runs lazily over a ConcurrentDictionary, which allows concurrent changes
            // during enumeration, so entries removed while it runs do not cause an exception.
            var keysToRemove = _expirations
                .Where(keyPair => (keyPair.Value.CompareTo(now) < 0))
                .Select(keypair => keypair.Key);

            foreach (var key in keysToRemove)
            {
                _innerCache.TryRemove(key, out object value);
                _expirations.TryRemove(key, out DateTime date);
            }
        }

        /// <summary>
        /// Determines whether [is key still valid] [the specified key].
        /// </summary>
        /// <param name="key">The key.</param>
        private bool IsKeyStillValid(string key)
        {
            // A missing key and a key removed between the two lookups both count as expired.
            if (_expirations.ContainsKey(key))
            {
                if (!_expirations.TryGetValue(key, out DateTime expiresOn))
                {
                    return false;
                }

                return (expiresOn.CompareTo(DateTime.UtcNow) > 0);
            }

            return false;
        }

        private void AddValueToCache<T>(string key, T value, IDictionary cache)
        {
            // Through the non-generic IDictionary interface, a duplicate check and a separate add
            // are not one atomic step, so two concurrent adds of the same key can both pass the
            // check.
            if (cache.Contains(key))
            {
                throw new ArgumentException(string.Format(ErrorConstants.ErrorKeyAlreadyExists, key));
            }

            cache.Add(key, value);
        }

        private bool DoesExpiryExceedRange(DateTime now, TimeSpan expiry)
        {
            // The check is written as a subtraction so the sum never overflows; for example, with
            // expiry = TimeSpan.MaxValue the left side is about 2.9e18 ticks, which is below a
            // current UtcNow of about 6.4e17.
            return (DateTime.MaxValue.Ticks - expiry.Ticks) < now.Ticks;
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Cached values are cleared before the timer is stopped; a sweep already in
                    // progress may still be running.
                    Clear();
                    if (_expiryTimer != null)
                    {
                        _expiryTimer.Dispose();
                        _expiryTimer = null;
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
