using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountCollectionPage.
    /// </summary>
    public class AccountCollectionPage : CollectionPage<Account>, IAccountCollectionPage
    {
        /// <summary>
        /// Gets the next request.
        /// </summary>
        public IAccountCollectionRequest NextPageRequest { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountCollectionPage" /> class.
        /// </summary>
        public AccountCollectionPage() { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccountCollectionPage" /> class.
        /// </summary>
        /// <param name="currentPage">The current page.</param>
        public AccountCollectionPage(IList<Account> currentPage) : base(currentPage) { }

        /// <summary>
        /// Initializes the next page.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query options to apply.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // Without more results the property keeps its previous value, null for a fresh page,
            // which marks the end of paging.
            if (AreMoreAvailable(options))
                NextPageRequest = new AccountCollectionRequest(
                    client,
                    options);
        }
    }
}
