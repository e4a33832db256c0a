namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Contact objects.
    /// </summary>
    public interface IContactCollectionPage : ICollectionPage<Contact>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Contact objects.
        /// </summary>
        IContactCollectionRequest NextPageRequest { get; }
    }
}
