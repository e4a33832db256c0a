namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Customer objects.
    /// </summary>
    public interface ICustomerCollectionPage : ICollectionPage<Customer>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Customer objects.
        /// </summary>
        ICustomerCollectionRequest NextPageRequest { get; }
    }
}
