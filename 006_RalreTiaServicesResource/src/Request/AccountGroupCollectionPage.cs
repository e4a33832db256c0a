using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountGroupCollectionPage.
    /// </summary>
    public class AccountGroupCollectionPage : CollectionPage<AccountGroup>, IAccountGroupCollectionPage
    {
        /// <summary>
        /// Gets the next request.
        /// </summary>
        public IAccountGroupCollectionRequest NextPageRequest { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountGroupCollectionPage" /> class.
        /// </summary>
        public AccountGroupCollectionPage() { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccountGroupCollectionPage" /> class.
        /// </summary>
        /// <param name="currentPage">The current page.</param>
        public AccountGroupCollectionPage(IList<AccountGroup> currentPage) : base(currentPage) { }

        /// <summary>
        /// Initializes the next page.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query options to apply.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // NextPageRequest is only assigned when more results are available, so on the last
            // page it stays null and callers must check it before paging on.
            if (AreMoreAvailable(options))
                NextPageRequest = new AccountGroupCollectionRequest(
                    client,
                    options);
        }
    }
}
