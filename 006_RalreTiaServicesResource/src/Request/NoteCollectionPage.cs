namespace RalreTia.Services.Resource.Request
{
    using System.Collections.Generic;

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type NoteCollectionPage.
    /// </summary>
    public class NoteCollectionPage : CollectionPage<Note>, INoteCollectionPage
    {
        /// <summary>
        /// Constructs a new NoteCollectionPage.
        /// </summary>
        public NoteCollectionPage()
        {
        }

        /// <summary>
        /// Constructs a new NoteCollectionPage.
        /// </summary>
        /// <param name="currentPage">A <see cref="IList{Note}"/> containing the current page of results.</param>
        public NoteCollectionPage(IList<Note> currentPage)
            : base(currentPage)
        {
        }

        /// <summary>
        /// Gets the <see cref="INoteCollectionRequest"/> for the next page of results.
        /// </summary>
        public INoteCollectionRequest NextPageRequest { get; private set; }

        /// <summary>
        /// Initializes the NextPageRequest property.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for the current request.</param>
        /// <param name="options">Option name value pairs for query and/or header options from the current request.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // NextPageRequest stays null when no more results are available, and callers use that
            // null to know paging has stopped.
            if (AreMoreAvailable(options))
            {
                // The next request reuses the current client and options, so the base has to have
                // advanced the paging state in options before this point.
                this.NextPageRequest = new NoteCollectionRequest(client, options);
            }
        }
    }
}
