/*
 * Holds one page of Communication results. After InitializeNextPageRequest runs, it offers a
 * CommunicationCollectionRequest for the next page if more results are available.
 */
using System.Collections.Generic;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class CommunicationCollectionPage : CollectionPage<Communication>, ICommunicationCollectionPage
    {
        public CommunicationCollectionPage()
        {
            
        }

        public CommunicationCollectionPage(IList<Communication> currentPage) : base(currentPage)
        {
        }

        /// <summary>
        /// Null on a fresh page and kept as-is when no further results exist. The setter is private
        /// to this class.
        /// </summary>
        public ICommunicationCollectionRequest NextPageRequest { get; private set; }

        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            if (AreMoreAvailable(options))
                NextPageRequest = new CommunicationCollectionRequest(client, options);
        }
    }
}
