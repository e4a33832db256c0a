namespace RalreTia.Components
{
  /// <summary>
  /// Default environment value provider handles looking for variables in the environment
  /// and falling back to a JSON-based provider if the value is not set in the environment
  /// </summary>
  internal class DefaultEnvironmentValueProvider : IEnvironmentValueProvider
  {
    private IEnvironmentValueProvider _envProvider;
    private IEnvironmentValueProvider _jsonProvider;

    public DefaultEnvironmentValueProvider()
    {
      _envProvider = new EnvironmentValueProvider();
      _jsonProvider = new JsonEnvironmentValueProvider();
    }

    public string GetEnvironmentVariable(string key)
    {
      var value = _envProvider.GetEnvironmentVariable(key);
      // Null, empty or whitespace-only environment values fall through to the JSON provider.
      return string.IsNullOrWhiteSpace(value) ? _jsonProvider.GetEnvironmentVariable(key) : value;
    }

    public void SetEnvironmentVariable(string key, string value)
    {
      // Writes go only to the process environment. A later read returns them unless they are
      // blank, in which case the JSON value wins.
      _envProvider.SetEnvironmentVariable(key, value);
    }
  }
}
