/*
 * Declares two string constants naming client identifiers for capture and for legacy verb capture.
 */
namespace BraviNor.Common.Constants
{
    public static class Authentication
    {
        public const string CaptureClientId = "<capture-client-id>";
        
        public const string CaptureLegacyVerbClientId = "<capture-legacy-verb-client-id>";
    }
}
