/*
 * OData system query options, each carrying its "$"-prefixed name, which FriendlyString() returns,
 * e.g. Top gives "$top".
 */
namespace RalreTia.Http
{
    using Extensions;

    public enum ODataSystemQuery
    {
        [FriendlyString("$count")]
        Count,

        [FriendlyString("$expand")]
        Expand,

        [FriendlyString("$filter")]
        Filter,

        [FriendlyString("$format")]
        Format,

        [FriendlyString("$orderby")]
        OrderBy,

        [FriendlyString("$search")]
        Search,

        [FriendlyString("$select")]
        Select,

        [FriendlyString("$skip")]
        Skip,

		[FriendlyString("$skiptoken")]
        SkipToken,

        [FriendlyString("$top")]
        Top,
    }
}
