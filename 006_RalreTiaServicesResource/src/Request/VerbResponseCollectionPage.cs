using RalreTia.Services.Resource.Core;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// Page of verb responses; NextPageRequest stays null when no further page is available.
    /// </summary>
    public class VerbResponseCollectionPage : CollectionPage<Model.VerbResponse>, IVerbResponseCollectionPage
    {
		/// <summary>
		/// A <see cref="IVerbResponseCollectionPage"/> for the next page of results.
		/// </summary>
		public IVerbResponseCollectionRequest NextPageRequest { get; protected set; }

		/// <summary>
		/// Parameterless constructor, so the page can be created without items, for example by a
		/// JSON deserializer.
		/// </summary>
		public VerbResponseCollectionPage() { }

		public VerbResponseCollectionPage(IList<Model.VerbResponse> currentPage) : base(currentPage) { }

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
			    // The next request reuses the same client and options, so paging depends on what
			    // AreMoreAvailable recorded in options.
			    NextPageRequest = new VerbResponseCollectionRequest(client, options);
            }
        }
    }
}
