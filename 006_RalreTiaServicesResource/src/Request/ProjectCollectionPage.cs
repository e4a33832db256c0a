namespace RalreTia.Services.Resource.Request
{
    using System.Collections.Generic;

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type ProjectCollectionPage.
    /// </summary>
    public class ProjectCollectionPage : CollectionPage<Project>, IProjectCollectionPage
    {
        /// <summary>
        /// Constructs a new ProjectCollectionPage.
        /// </summary>
        public ProjectCollectionPage()
        {
        }

        /// <summary>
        /// Constructs a new ProjectCollectionPage.
        /// </summary>
        /// <param name="currentPage">A <see cref="IList{Project}"/> containing the current page of results.</param>
        public ProjectCollectionPage(IList<Project> currentPage)
            : base(currentPage)
        {
        }

        /// <summary>
        /// Gets the <see cref="IProjectCollectionRequest"/> for the next page of results.
        /// </summary>
        public IProjectCollectionRequest NextPageRequest { get; private set; }

        /// <summary>
        /// Initializes the NextPageRequest property.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for the current request.</param>
        /// <param name="options">Option name value pairs for query and/or header options from the current request.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // NextPageRequest stays null if no more results are available, and callers treat that
            // as the end of paging.
            if (AreMoreAvailable(options))
            {
                // The current client and options are reused, so the base must have advanced the
                // paging state in options before this.
                this.NextPageRequest = new ProjectCollectionRequest(client, options);
            }
        }
    }
}
