using Newtonsoft.Json;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SettingCollectionPage.
    /// </summary>
    public class SettingCollectionPage : CollectionPage<Setting>, ISettingCollectionPage
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SettingCollectionPage"/> class.
        /// </summary>
        public SettingCollectionPage() : base()
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="SettingCollectionPage"/> class.
        /// </summary>
        /// <param name="currentPage">The list of Entities.</param>
        public SettingCollectionPage(IList<Setting> currentPage) : base(currentPage)
        {
        }

        /// <summary>
        /// Gets the <see cref="ISettingCollectionRequest"/>.
        /// </summary>
        public ISettingCollectionRequest NextPageRequest { get; protected set; }

        /// <summary>
        /// Initialises the next page request based on the values in the returns odata_nextLink
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Defines pagination, query and sorting options.</param>
        public override void InitializeNextPageRequest(IEntityClient client, QueryOptions options)
        {
            base.InitializeNextPageRequest(client, options);
            // Only when the base class reports more results for these options is a follow-on
            // request built. Otherwise NextPageRequest stays null, so callers should treat null as
            // the end of the list.
            if (this.AreMoreAvailable(options))
            {
                // The next request reuses the same client and options it was handed, so the paging
                // state must already be carried in those options.
                this.NextPageRequest = new SettingCollectionRequest(client, options);
            }
        }
    }
}
