using System;

namespace RalreTia.Components
{
    /// <summary>
    /// <see cref="IEnvironmentValueProvider"/> implementation that operates directly with
    /// environment variables via <see cref="Environment"/>
    /// </summary>
    public class EnvironmentValueProvider : IEnvironmentValueProvider
    {
    public string GetEnvironmentVariable(string key) => Environment.GetEnvironmentVariable(key);

    /// <summary>
    /// Affects only this process. A null or empty value removes the variable.
    /// </summary>
    public void SetEnvironmentVariable(string key, string value) => Environment.SetEnvironmentVariable(key, value);
  }
}
