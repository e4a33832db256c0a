namespace RalreTia.Services.Resource.Core
{
    internal static class Constants
    {
        /// <summary>
        /// {0} is the method, {1} the entity type.
        /// </summary>
        public static readonly string ErrorMethodNotSupported = "Error: This method {0} is not supported for {1}.";

        /// <summary>
        /// {0} is the property, {1} its value, {2} the type it should convert to.
        /// </summary>
        public static readonly string ErrorPropertyFormatInvalid = "Error: Property {0} has the value {1}, which is not a valid {2}.";
    }
}
