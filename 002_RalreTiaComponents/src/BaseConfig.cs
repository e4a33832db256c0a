using System;
using System.Collections.Generic;

namespace RalreTia.Components
{
  /// <summary>
  /// Base config.
  /// </summary>
  public abstract class BaseConfig
  {
    private IDictionary<string, object> _configValues;

    public abstract void Validate();

    /// <summary>
    /// Constructor
    /// </summary>
    public BaseConfig()
    {
      _configValues = new Dictionary<string, object>();
    }

    /// <summary>
    /// Retrieve a value, or use a default if it is not present
    /// </summary>
    /// <typeparam name="T">The type of the value</typeparam>
    /// <param name="key">The name of the config setting</param>
    /// <param name="defaultValue">A fallback default value if the item does not exist in any other place</param>
    /// <returns>The value</returns>
    protected T GetValueWithDefault<T>(string key, T defaultValue)
    {
      T value;

      // Stored values take precedence over the environment and app settings. A stored value of the
      // wrong type counts as absent, so resolution runs instead of throwing.
      if (TryGetValue(key, out value) == false)
      {
        // Returns defaultValue when no source gives a usable value, including when a source holds
        // text that cannot be converted to T.
        value = ConfigurationValueResolver.ResolveConfigurationValue(key, defaultValue);
      }

      return value;
    }

    /// <summary>
    /// Get the config value.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <param name="key">Config key.</param>
    /// <returns>Returns the config value stored in key.</returns>
    protected T GetValue<T>(string key)
    {
      object value;

      if (!_configValues.TryGetValue(key, out value))
      {
        throw new ArgumentException(string.Format(ErrorConstants.ErrorKeyDoesNotExist, key));
      }

      // A stored null fails this test, so null values throw here and make TryGetValue return
      // false.
      if (!(value is T))
      {
        throw new InvalidCastException(string.Format(ErrorConstants.ErrorConfigKeyValueTypeMiscast, key));
      }

      return (T) value;
    }

    /// <summary>
    /// Returns false with default(T) for a missing key, a null key (ArgumentNullException is an
    /// ArgumentException) or a value not of type T.
    /// </summary>
    protected bool TryGetValue<T>(string key, out T result)
    {
      try
      {
        result = GetValue<T>(key);
        return true;
      }
      catch (ArgumentException)
      {
        result = default(T);
        return false;
      }
      catch (InvalidCastException)
      {
        result = default(T);
        return false;
      }
    }

    /// <summary>
    /// Sets the value of the config.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <param name="key">Config key.</param>
    /// <param name="value">Value.</param>
    protected void SetValue<T>(string key, T value)
    {
      // If they key already exists, remove and use the latest value.
      if (_configValues.ContainsKey(key))
        _configValues.Remove(key);

      _configValues.Add(key, value);
    }

    /// <summary>
    /// Validates the string is not empty.
    /// </summary>
    /// <param name="value">Value to check.</param>
    /// <param name="name">Name of the value to use for throwing exception it is empty.</param>
    protected void ValidateStringNotEmpty(string value, string name)
    {
      // Whitespace-only counts as empty, and even a non-null blank string throws
      // ArgumentNullException.
      if (string.IsNullOrWhiteSpace(value))
      {
        throw new ArgumentNullException(name);
      }
    }
  }
}
