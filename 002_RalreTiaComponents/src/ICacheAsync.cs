/*
 * Declares asynchronous cache operations keyed by string for a cache that is also an ICache,
 * enumerable and disposable.
 */
using System;
using System.Collections;
using System.Threading.Tasks;

namespace RalreTia.Components
{
  /// <summary>
  /// Interface for general purpose cache
  /// </summary>
  public interface ICacheAsync: ICache, IEnumerable, IDisposable
  {
    Task<Tuple<bool, TOut>> TryGetAsync<TOut>(string key);
    Task<T> GetAsync<T>(string key);
    Task AddAsync<T>(string key, T value);
    Task AddOrUpdateAsync<T>(string key, T value);
    Task<bool> RemoveAsync(string key);
    Task ClearAsync();
  }
}
