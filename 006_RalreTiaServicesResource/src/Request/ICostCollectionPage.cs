namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Cost objects.
    /// </summary>
    public interface ICostCollectionPage : ICollectionPage<Cost>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Cost objects.
        /// </summary>
        ICostCollectionRequest NextPageRequest { get; }
    }
}
