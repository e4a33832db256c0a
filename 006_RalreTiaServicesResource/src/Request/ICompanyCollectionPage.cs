namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Company objects.
    /// </summary>
    public interface ICompanyCollectionPage : ICollectionPage<Company>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Company objects.
        /// </summary>
        ICompanyCollectionRequest NextPageRequest { get; }
    }
}
