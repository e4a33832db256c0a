/*
 * Message templates for exceptions the cache throws, with string.Format putting the key into each
 * {0}.
 */
namespace RalreTia.Components.ExpiringConcurrentCache
{
    internal static class ErrorConstants
    {
        public static readonly string ErrorKeyAlreadyExists = "Error: The requested key already exists in cache: {0}";
        public static readonly string ErrorKeyNotFound = "Error: The requested key was not found in cache: {0}";
        /// <summary>
        /// Get throws this as InvalidCastException when the stored value's type is not assignable
        /// to T.
        /// </summary>
        public static readonly string ErrorTypeMismatch = "Error: The requested type is different from the cached value type. Key: {0}";
    }
}
