/*
 * Holds shared error message text, here the operation timeout message.
 */
namespace RalreTia.Extensions
{
    internal static class ErrorConstants
    {
        public static readonly string ErrorOperationTimeout = "The operation has timed out.";
    }
}
