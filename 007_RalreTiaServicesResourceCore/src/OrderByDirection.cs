namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Sort direction; OrderBy uses Ascending by default, and NONE (no direction given) sorts as
    /// Ascending.
    /// </summary>
    public enum OrderByDirection
    {
        Ascending,
        Descending,
        NONE = Ascending
    }
}
