namespace RalreTia.Services.Resource.Request
{
    using System.Collections.Generic;

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type NotificationCollectionPage.
    /// </summary>
    public class NotificationCollectionPage : CollectionPage<Notification>, INotificationCollectionPage
    {
        /// <summary>
        /// Constructs a new NotificationCollectionPage.
        /// </summary>
        public NotificationCollectionPage()
        {
        }

        /// <summary>
        /// Constructs a new NotificationCollectionPage.
        /// </summary>
        /// <param name="currentPage">A <see cref="IList{Notification}"/> containing the current page of results.</param>
        public NotificationCollectionPage(IList<Notification> currentPage)
            : base(currentPage)
        {
        }

        /// <summary>
        /// Gets the <see cref="INotificationCollectionRequest"/> for the next page of results.
        /// </summary>
        public INotificationCollectionRequest NextPageRequest { get; protected set; }

        /// <summary>
        /// Initializes the NextPageRequest property.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for the current request.</param>
        /// <param name="options">Option name value pairs for query and/or header options from the current request.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // Without more results, NextPageRequest keeps its current value, which is null on a
            // new page; its setter here is protected, not private.
            if (AreMoreAvailable(options))
            {
                // The current client and options are reused, so the base must have updated the
                // paging state in options first.
                this.NextPageRequest = new NotificationCollectionRequest(client, options);
            }
        }
    }
}
