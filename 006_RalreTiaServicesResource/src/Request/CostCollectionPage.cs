/*
 * One page of Cost results; InitializeNextPageRequest lets it carry a ready request for the next
 * page, built from the same client and options.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
    public class CostCollectionPage : CollectionPage<Cost>, ICostCollectionPage
    {
        public CostCollectionPage()
        {
        }

        public CostCollectionPage(IList<Cost> currentPage) : base(currentPage)
        {
        }

        public ICostCollectionRequest NextPageRequest { get; protected set; }

        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // When AreMoreAvailable returns false the property is not assigned, so on a new page
            // NextPageRequest stays null.
            if (this.AreMoreAvailable(options))
            {
                this.NextPageRequest = new CostCollectionRequest(client, options);
            }
        }
    }
}
