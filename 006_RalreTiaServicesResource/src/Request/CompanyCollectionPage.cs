/*
 * Wraps one page of Company results. InitializeNextPageRequest decides whether NextPageRequest
 * gets a CompanyCollectionRequest for the following page.
 */
using System.Collections.Generic;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class CompanyCollectionPage : CollectionPage<Company>, ICompanyCollectionPage
    {
        public CompanyCollectionPage()
        {
            
        }

        public CompanyCollectionPage(IList<Company> currentPage) : base(currentPage)
        {
        }

        /// <summary>
        /// Remains null, or keeps its previous value, when no more results are available.
        /// </summary>
        public ICompanyCollectionRequest NextPageRequest { get; private set; }

        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            // Base setup runs first, so whatever it records is in place before AreMoreAvailable is
            // checked.
            base.InitializeNextPageRequest(client, options);
            if (AreMoreAvailable(options))
                NextPageRequest = new CompanyCollectionRequest(client, options);
        }
    }
}
