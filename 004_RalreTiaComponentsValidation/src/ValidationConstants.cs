/*
 * Holds the setting name and the fallback key used to resolve a default schema id.
 */
namespace RalreTia.Components.Validation
{
    public static class ValidationConstants
    {
        /// <summary>
        /// The name of the setting whose JSON value maps type names to schema ids. It is matched
        /// ignoring case.
        /// </summary>
        public static readonly string Contract = "contract";
        /// <summary>
        /// The settings key used when no entry matches the entity's type name.
        /// </summary>
        public static readonly string Default = "default";
    }
}
