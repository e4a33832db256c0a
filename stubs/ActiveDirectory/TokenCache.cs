// Stands in for ADAL's token cache (TokenCache, TokenCacheItem): kept in memory and, when the setting
// BRAVINOR_DATA names the app data folder, in a file there so that a sign-in lasts across starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    /// <summary>
    /// The tokens acquired, one per authority, resource, client and account.
    /// </summary>
    public class TokenCache
    {
        private static readonly Lazy<TokenCache> _defaultShared = new Lazy<TokenCache>(() => new TokenCache());

        private readonly object _lock = new object();
        private List<TokenCacheItem> _items;
        private string _loadedFrom;

        /// <summary>
        /// The cache every <see cref="AuthenticationContext"/> uses.
        /// </summary>
        public static TokenCache DefaultShared => _defaultShared.Value;

        public IEnumerable<TokenCacheItem> ReadItems()
        {
            lock (_lock)
                return Items().Select(i => i.Clone()).ToList();
        }

        /// <summary>
        /// Removes every token (signs everyone out).
        /// </summary>
        public void Clear()
        {
            lock (_lock)
            {
                Items().Clear();
                Save();
            }
        }

        internal void Store(TokenCacheItem item)
        {
            lock (_lock)
            {
                var items = Items();
                items.RemoveAll(i => string.Equals(i.Authority, item.Authority, StringComparison.OrdinalIgnoreCase)
                    && i.Resource == item.Resource && i.ClientId == item.ClientId && i.UniqueId == item.UniqueId);
                items.Add(item.Clone());
                Save();
            }
        }

        /// <summary>
        /// The items, read again from the file whenever BRAVINOR_DATA names another folder than last time.
        /// </summary>
        private List<TokenCacheItem> Items()
        {
            var path = FilePath();
            if (_items == null || path != _loadedFrom)
            {
                _items = path != null && File.Exists(path)
                    ? JsonConvert.DeserializeObject<List<TokenCacheItem>>(File.ReadAllText(path)) ?? new List<TokenCacheItem>()
                    : new List<TokenCacheItem>();
                _loadedFrom = path;
            }
            return _items;
        }

        private void Save()
        {
            var path = FilePath();
            if (path == null)
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(_items, Formatting.Indented));
        }

        private static string FilePath()
        {
            var folder = Environment.GetEnvironmentVariable("BRAVINOR_DATA");
            return string.IsNullOrWhiteSpace(folder) ? null : Path.Combine(folder, "tokencache.json");
        }
    }

    /// <summary>
    /// One cached token.
    /// </summary>
    public class TokenCacheItem
    {
        public string Authority { get; set; }
        public string ClientId { get; set; }
        public string Resource { get; set; }
        public string DisplayableId { get; set; }
        public string UniqueId { get; set; }
        public string TenantId { get; set; }
        public string AccessToken { get; set; }
        public DateTimeOffset ExpiresOn { get; set; }

        internal TokenCacheItem Clone() => (TokenCacheItem)MemberwiseClone();
    }
}
