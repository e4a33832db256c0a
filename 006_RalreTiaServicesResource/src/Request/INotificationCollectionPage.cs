namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for the next page in a paginated collection of Notification objects.
    /// </summary>
    public interface INotificationCollectionPage : ICollectionPage<Notification>
    {
        /// <summary>
        /// Gets the next page request for this paginated collection of Notification objects.
        /// </summary>
        INotificationCollectionRequest NextPageRequest { get; }
    }
}
