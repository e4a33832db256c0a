/*
 * Gathers the list items of every page of a Microsoft Graph list item collection, following
 * NextPageRequest until there is no next request or a fetched page is empty.
 */
using Microsoft.Graph;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core.Extensions
{
    public static class ICollectionPageExtensions
    {
        public static async Task<IEnumerable<ListItem>> ResolveAllPagesAsync(this IListItemsCollectionPage source)
        {
            IEnumerable<ListItem> items = new List<ListItem>();

            bool shouldContinue;
            do
            {
                // Union keeps each item once under the default equality comparer.
                items = items.Union(source.CurrentPage);
                shouldContinue = source.NextPageRequest != null;
                if (shouldContinue)
                {
                    source = await source.NextPageRequest.GetAsync();
                    // An empty next page ends the loop, and it has nothing to merge.
                    shouldContinue = source.Any();
                }
            } while (shouldContinue);

            return items;
        }
    }
}
