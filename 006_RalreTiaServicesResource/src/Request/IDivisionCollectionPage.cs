namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Division objects.
    /// </summary>
    public interface IDivisionCollectionPage : ICollectionPage<Division>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Division objects.
        /// </summary>
        IDivisionCollectionRequest NextPageRequest { get; }
    }
}
