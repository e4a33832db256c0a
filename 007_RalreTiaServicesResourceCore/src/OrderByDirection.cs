namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Sort direction; OrderBy uses Ascending by default.
    /// </summary>
    public enum OrderByDirection
    {
        Ascending,
        Descending
    }
}
