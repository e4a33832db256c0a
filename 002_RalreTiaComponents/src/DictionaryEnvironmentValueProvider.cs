/*
 * Stores named string values in a dictionary, either a new one or one the caller passes in,
 * instead of in process environment variables.
 */
using System.Collections.Generic;

namespace RalreTia.Components
{
  /// <summary>
  /// <see cref="IEnvironmentValueProvider"/> implementation using a 
  /// <code>IDictionary&lt;string, string&gt;</code> as a backend
  /// </summary>
  public class DictionaryEnvironmentValueProvider : IEnvironmentValueProvider
  {
    protected IDictionary<string, string> _store;

    public DictionaryEnvironmentValueProvider()
    : this(new Dictionary<string, string>())
    {
    }

    public DictionaryEnvironmentValueProvider(IDictionary<string, string> dictionary)
    {
      // The dictionary is kept by reference, so writes through this provider also change the
      // caller's dictionary.
      _store = dictionary;
    }

    /// <summary>
    /// A missing key yields null rather than throwing.
    /// </summary>
    public string GetEnvironmentVariable(string key) => _store.TryGetValue(key, out string value) ? value : null;

    public void SetEnvironmentVariable(string key, string value)
    {
      // Removing first lets a repeated key overwrite its value, where Add alone would throw.
      if (_store.ContainsKey(key))
        _store.Remove(key);

      _store.Add(key, value);
    }
  }
}
