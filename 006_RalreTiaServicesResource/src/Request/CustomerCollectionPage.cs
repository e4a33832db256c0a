/*
 * Page of Customer results that may hold a prepared request for the next page, created with the
 * client and options passed to InitializeNextPageRequest.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
	public class CustomerCollectionPage : CollectionPage<Customer>, ICustomerCollectionPage
	{
		public CustomerCollectionPage()
		{
		}

		public CustomerCollectionPage(IList<Customer> currentPage) : base(currentPage)
		{
		}

		public ICustomerCollectionRequest NextPageRequest { get; protected set; }

		public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
		{
			base.InitializeNextPageRequest(client, options);
			// If no more results are reported, NextPageRequest is left as it was, which is null on
			// a fresh page.
			if (this.AreMoreAvailable(options))
			{
				this.NextPageRequest = new CustomerCollectionRequest(client, options);
			}
		}
	}
}
