namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Note objects.
    /// </summary>
    public interface INoteCollectionPage : ICollectionPage<Note>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Note objects.
        /// </summary>
        INoteCollectionRequest NextPageRequest { get; }
    }
}
