/*
 * Page of Division results that can carry a request for the following page, built from the client
 * and options given to InitializeNextPageRequest.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
	public class DivisionCollectionPage : CollectionPage<Division>, IDivisionCollectionPage
	{
		public DivisionCollectionPage()
		{
		}

		public DivisionCollectionPage(IList<Division> currentPage) : base(currentPage)
		{
		}

		public IDivisionCollectionRequest NextPageRequest { get; protected set; }

		public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
		{
			// The base step runs before AreMoreAvailable is checked; when more results exist, the
			// new DivisionCollectionRequest reuses the same options object.
			base.InitializeNextPageRequest(client, options);
			if (this.AreMoreAvailable(options))
			{
				this.NextPageRequest = new DivisionCollectionRequest(client, options);
			}
		}
	}
}
