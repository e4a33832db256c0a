using RalreTia.Services.Resource.Core;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core.Model;
    /// <summary>
    /// Page of verb requests; NextPageRequest stays null when no further page is available.
    /// </summary>
    public class VerbRequestCollectionPage : CollectionPage<VerbRequest>, IVerbRequestCollectionPage
    {
		/// <summary>
		/// A <see cref="IVerbRequestCollectionPage"/> for the next page of results.
		/// </summary>
		public IVerbRequestCollectionRequest NextPageRequest { get; protected set; }

		/// <summary>
		/// Parameterless constructor, so the page can be created without items, for example by a
		/// JSON deserializer.
		/// </summary>
		public VerbRequestCollectionPage() { }

		public VerbRequestCollectionPage(IList<VerbRequest> currentPage) : base(currentPage) { }

		/// <summary>
		/// Initializes the NextPageRequest property.
		/// </summary>
		/// <param name="client">The client the request uses.</param>
		/// <param name="options">The query options for the request.</param>
		public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // The comparison with true means a null result from AreMoreAvailable is treated as no
            // more pages.
            if (AreMoreAvailable(options) == true)
            {
			    // The next request is built from the same client and options, so paging relies on
			    // state AreMoreAvailable read from options.
			    NextPageRequest = new VerbRequestCollectionRequest(client, options);
            }
        }
    }
}
