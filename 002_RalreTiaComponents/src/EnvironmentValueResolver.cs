using System;

namespace RalreTia.Components
{
  public static class EnvironmentValueResolver
  {
    /// <summary>
    /// Provides a default instance of <see cref="IEnvironmentValueProvider"/>
    /// </summary>
    private static Lazy<IEnvironmentValueProvider> _instance = new Lazy<IEnvironmentValueProvider>(() => new DefaultEnvironmentValueProvider());

    /// <summary>
    /// Gets the environment variable that should be used instead of the default provider
    /// </summary>
    /// <value>The override instance.</value>
    public static IEnvironmentValueProvider OverrideInstance { get; set; }
    /// <summary>
    /// OverrideInstance is read on every call, so clearing it restores the default provider. That
    /// provider is created only once.
    /// </summary>
    private static IEnvironmentValueProvider Instance => OverrideInstance ?? _instance.Value;

    public static string GetEnvironmentVariable(string key) => Instance.GetEnvironmentVariable(key);

    public static void SetEnvironmentVariable(string key, string value) => Instance.SetEnvironmentVariable(key, value);
  }
}
