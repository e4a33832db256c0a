/*
 * Declares a keyed cache contract that stores values of any type, optionally with an expiry, and
 * reads, checks, removes or clears them.
 */
using System;

namespace RalreTia.Components
{
  /// <summary>
  /// Interface for general purpose cache
  /// </summary>
  public interface ICache
  {
    void Initialise(IConfigurationProvider configProvider);
    void Add<T>(string key, T value);
    void Add<T>(string key, T value, TimeSpan expiry);
    void AddOrUpdate<T>(string key, T value);
    void AddOrUpdate<T>(string key, T value, TimeSpan expiry);
    T Get<T>(string key);
    bool TryGet<T>(string key, out T value);
    bool ContainsKey(string key);
    bool Remove(string key);
    void Clear();
  }
}
