namespace RalreTia.Components
{
  /// <summary>
  /// Error constants.
  /// </summary>
  internal static class ErrorConstants
  {
    /// <summary>
    /// Error when the config value has an unexpected type.
    /// </summary>
    public static readonly string ErrorConfigKeyValueTypeMiscast = "Invalid cast for config key {0}";

    /// <summary>
    /// Error when the expected config key is not present.
    /// </summary>
    public static readonly string ErrorKeyDoesNotExist = "The requested config key does not exist {0}";
  }
}
