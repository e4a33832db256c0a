/*
 * Holds one page of Contact results. After InitializeNextPageRequest runs, it exposes a
 * ContactCollectionRequest for the next page when AreMoreAvailable reports more.
 */
using System.Collections.Generic;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class ContactCollectionPage : CollectionPage<Contact>, IContactCollectionPage
    {
        public ContactCollectionPage()
        {
            
        }

        public ContactCollectionPage(IList<Contact> currentPage) : base(currentPage)
        {
        }

        /// <summary>
        /// The protected setter lets derived classes assign the next-page request as well. It is
        /// null until set.
        /// </summary>
        public IContactCollectionRequest NextPageRequest { get; protected set;  }

        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            if (AreMoreAvailable(options))
                NextPageRequest = new ContactCollectionRequest(client, options);
        }
    }
}
