using System.Configuration;
using System;
using System.ComponentModel;
namespace RalreTia.Components
{
  /// <summary>
  /// Sources are tried in order: the environment provider first, then app settings. The first
  /// non-blank value that converts wins.
  /// </summary>
  public static class ConfigurationValueResolver
  {
    /// <summary>
    /// Resolves a configuration variable
    /// </summary>
    /// <typeparam name="T">The type of the variable</typeparam>
    /// <param name="varName">The name of the configuration item</param>
    /// <param name="defaultValue">The value to be returned if the variable does not exist from any source</param>
    /// <returns>The value or the default value if it does not exist</returns>
    public static T ResolveConfigurationValue<T>(string varName, T defaultValue)
    {
      try
      {
        // ArgumentNullException means no source produced a value. Only that case maps to
        // defaultValue.
        return OnResolveValue<T>(varName);
      }
      catch (ArgumentNullException)
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Resolves a configuration variable
    /// </summary>
    /// <typeparam name="T">The type of the variable</typeparam>
    /// <param name="varName">The name of the configuration item</param>
    /// <returns>The value; throws if it does not exist</returns>
    public static T ResolveConfigurationValue<T>(string varName)
    {
      // Throws ArgumentNullException, named after the key, when no source yields a value.
      return OnResolveValue<T>(varName);
    }

    private static bool TryReadEnvironmentVariable<T>(string variableName, out T variableValue)
    {
      return TryParseVariable(() => EnvironmentValueResolver.GetEnvironmentVariable(variableName), out variableValue);
    }

    /// <summary>
    /// Will read a configuration value located in the local config
    /// </summary>
    /// <returns>The parsed configuration value or default</returns>
    /// <param name="variableName">The name of the variable to search for. This is supposed to be configured in the Project.Config section of the local config. </param>
    /// <param name="variableValue">Next to the return value, this parameter holds the retrieved value</param>
    /// <typeparam name="T">The type of the returned value</typeparam>
    private static bool TryParseLocalConfig<T>(string variableName, out T variableValue)
    {
      return TryParseVariable(() => ConfigurationManager.AppSettings[variableName], out variableValue);
    }

    /// <summary>
    /// Will read a configuration value located in the local config
    /// </summary>
    /// <returns>The parsed configuration value or default</returns>
    /// <param name="readVariable">A function where the expected variable is returned from</param>
    /// <param name="variableValue">A variable to hold the variable value</param>
    /// <typeparam name="T">The type of the value to read</typeparam>
    private static bool TryParseVariable<T>(Func<string> readVariable, out T variableValue)
    {
      try
      {
        // A null read throws on Trim and is caught below, so it counts as absent. Padding is
        // removed before conversion, so " 42 " becomes 42.
        var value = readVariable().Trim();

        if (!string.IsNullOrEmpty(value))
        {
          variableValue = Convert<T>(value);
          return true;
        }
      }
      catch (Exception)
      {
      }

      // Reached for null, blank or unconvertible input, or a failing read. The caller then moves
      // on to the next source.
      variableValue = default(T);
      return false;
    }

    /// <summary>
    /// Does the configuration resolution
    /// </summary>
    /// <typeparam name="T">The type of the variable to be resolved</typeparam>
    /// <param name="varName">The name of the configuration variable</param>
    /// <returns>The parsed configuration value</returns>
    private static T OnResolveValue<T>(string varName)
    {
      T retValue;

      // Checked first, so an environment value overrides the same key in app settings.
      if (TryReadEnvironmentVariable(varName, out retValue))
      {
        return retValue;
      }

      if (TryParseLocalConfig(varName, out retValue))
      {
        return retValue;
      }

      // The defaulting overload catches exactly this exception type, so changing it would break
      // the fallback.
      throw new ArgumentNullException(varName);
    }

    /// <summary>
    /// Converts a string input to a specific type
    /// </summary>
    /// <typeparam name="T">The expected, converted type</typeparam>
    /// <param name="input">The input to be converted</param>
    /// <returns>A converted value</returns>
    private static T Convert<T>(string input)
    {
      Type t = typeof(T);

      if (t.IsEnum)
      {
        // Case-insensitive, so "red" matches a member named Red.
        return (T) Enum.Parse(typeof(T), input, true);
      }

      TypeConverter obj = TypeDescriptor.GetConverter(t);

      // A converter that cannot read strings throws, and TryParseVariable treats that as not
      // found.
      return obj != null ? (T) obj.ConvertFromString(input) : default(T);
    }
  }
}
