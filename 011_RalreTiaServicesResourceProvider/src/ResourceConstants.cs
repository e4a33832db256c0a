namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Messages of the Graph entity providers; {0} and {1} are filled by string.Format at the call
    /// sites.
    /// </summary>
    public static class ResourceConstants
    {
        /// <summary>
        /// {0} is the entity id and {1} the entity type name.
        /// </summary>
        public static readonly string ErrorEntityNotFound = "Error: Unable to locate entity. Id: {0}, Type: {1}";

        /// <summary>
        /// {0} is the schema id.
        /// </summary>
        public static readonly string ErrorUnableToRetrieveSchema = "Error: Unable to retrieve schema. Id: {0}";
    }
}
