/*
 * Message texts for unsupported-method errors, with a {0} placeholder, and for a null drive id.
 */
namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    static class ResourceConstants
    {
		public static readonly string ErrorMethodNotSupported = "Error: This method {0} is not supported.";
        public static readonly string OverDriveIdIsNull = "Over Drive id cannot be null";
    }
}
