/*
 * Adds DeleteAsync to Graph row-at-index requests. The work is routed through a static internal
 * instance, which code in this assembly can replace. That instance builds a new request with the
 * same URL and client, carrying the original query options and headers. It sets the method to
 * DELETE and sends the request with no body.
 */
using Microsoft.Graph;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Provider.Excel.Extensions
{
    using System.Collections.Generic;

    public static class WorkbookTableRowItemAtRequestExtensions
    {
        /// <summary>
        /// Shared by every DeleteAsync call. Replacing it changes how all row deletions are sent.
        /// </summary>
        internal static IWorkbookTableRowItemAtRequestInstance instance = new WorkbookTableRowItemAtRequestInstance();

        internal interface IWorkbookTableRowItemAtRequestInstance
        {
            Task DeleteAsync(IWorkbookTableRowItemAtRequest reqItemAt, CancellationToken cancellationToken);
        }

        internal class WorkbookTableRowItemAtRequestInstance : IWorkbookTableRowItemAtRequestInstance
        {
            public async Task DeleteAsync(IWorkbookTableRowItemAtRequest reqItemAt, CancellationToken cancellationToken)
            {
                // The request's client must be an IGraphServiceClient, or the cast throws
                // InvalidCastException.
                var client = (IGraphServiceClient)reqItemAt.Client;
                IEnumerable<Option> options = null;
                if (reqItemAt.QueryOptions != null)
                {
                    options = new List<Option>(reqItemAt.QueryOptions);
                }
                if (reqItemAt.Headers != null)
                {
                    // Headers are merged after query options. Union drops entries that compare
                    // equal, so a repeated option is sent once.
                    options = options == null ? new List<Option>(reqItemAt.Headers) : options.Union(reqItemAt.Headers);
                }
                var message = new WorkbookTableRowItemAtRequest(reqItemAt.RequestUrl, client, options) { Method = Constants.DELETE };
                // Waits until the whole response content has been read before completing.
                await message.SendAsync(null, cancellationToken, System.Net.Http.HttpCompletionOption.ResponseContentRead);
            }
        }

        public static async Task DeleteAsync(this IWorkbookTableRowItemAtRequest reqItemAt)
        {
            // Uses no cancellation, so the call runs until the request completes or fails.
            await DeleteAsync(reqItemAt, CancellationToken.None);
        }

        public static async Task DeleteAsync(this IWorkbookTableRowItemAtRequest reqItemAt, CancellationToken cancellationToken)
        {
            await instance.DeleteAsync(reqItemAt, cancellationToken);
        }
    }
}
