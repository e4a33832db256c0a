/*
 * Holds the suffix joined to a group id to form the cache key for schema settings.
 */
namespace RalreTia.Components.Validation.Providers
{
    internal static class Constants
    {
        public static readonly string SETTINGS = "SETTINGS";
    }
}
