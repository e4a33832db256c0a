/*
 * Kinds of query operation, numbered explicitly from Count = 0 to Top = 6.
 */
namespace RalreTia.Services.Resource.Core
{
    public enum QueryType
    {
        Count = 0,
        Expand = 1,
        Filter = 2,
        OrderBy = 3,
        Select = 4,
        Skip = 5,
        Top = 6
    }
}
