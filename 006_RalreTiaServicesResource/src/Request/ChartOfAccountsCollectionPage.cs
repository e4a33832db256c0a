/*
 * Holds one page of ChartOfAccounts results. Once InitializeNextPageRequest has run, it exposes a
 * typed request for the following page whenever more results are available.
 */
using System.Collections.Generic;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class ChartOfAccountsCollectionPage : CollectionPage<ChartOfAccounts>, IChartOfAccountsCollectionPage
    {
        public ChartOfAccountsCollectionPage()
        {
            
        }

        public ChartOfAccountsCollectionPage(IList<ChartOfAccounts> currentPage) : base(currentPage)
        {
        }

        /// <summary>
        /// Null on a new page and left unchanged when no more results are available. Only this
        /// class can set it.
        /// </summary>
        public IChartOfAccountsCollectionRequest NextPageRequest { get; private set; }

        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            if (AreMoreAvailable(options))
                NextPageRequest = new ChartOfAccountsCollectionRequest(client, options);
        }
    }
}
