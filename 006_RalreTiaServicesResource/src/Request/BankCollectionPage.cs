using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type BankCollectionPage.
    /// </summary>
    public class BankCollectionPage : CollectionPage<Bank>, IBankCollectionPage
    {
        /// <summary>
        /// Gets the next request.
        /// </summary>
        public IBankCollectionRequest NextPageRequest { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BankCollectionPage" /> class.
        /// </summary>
        public BankCollectionPage() { }

        /// <summary>
        /// Creates a new instance of the <see cref="BankCollectionPage" /> class.
        /// </summary>
        /// <param name="currentPage">The current page.</param>
        public BankCollectionPage(IList<Bank> currentPage) : base(currentPage) { }

        /// <summary>
        /// Initializes the next page.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query options to apply.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // NextPageRequest is left unset when no more results exist, so null signals the last
            // page.
            if (AreMoreAvailable(options))
                NextPageRequest = new BankCollectionRequest(
                    client,
                    options);
        }
    }
}
