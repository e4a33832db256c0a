namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Project objects.
    /// </summary>
    public interface IProjectCollectionPage : ICollectionPage<Project>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Project objects.
        /// </summary>
        IProjectCollectionRequest NextPageRequest { get; }
    }
}
