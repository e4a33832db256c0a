/*
 * Contract for objects that render themselves as an OData query string.
 */
namespace RalreTia.Http.OData
{
    public interface IODataQuery
    {
        string FormatQuery();
    }
}
