/*
 * Gives VerbRequest queries typed results on top of QueryableEntityCollectionRequest<VerbRequest>.
 * Each new method hides its base counterpart, calls it, and converts the result with as to
 * IVerbRequestCollectionRequest or IVerbRequestCollectionPage, keeping chained calls typed.
 * CreatePage wraps fetched items in a VerbRequestCollectionPage. DeleteAsync is overridden to send
 * deletions straight to the client's provider with this request's query options.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    public class VerbRequestCollectionRequest : QueryableEntityCollectionRequest<VerbRequest>
        , IVerbRequestCollectionRequest
    {
        /// <summary>
        /// Creates a new <see cref="VerbRequestCollectionRequest"/>.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header options for request.</param>
        public VerbRequestCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <summary>
        /// ToList materialises the results once, so the page holds a fixed list; an empty result
        /// gives an empty page.
        /// </summary>
        protected override ICollectionPage<VerbRequest> CreatePage(IEnumerable<VerbRequest> results)
        {
            return new VerbRequestCollectionPage(results.ToList());
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest Filter(Expression<System.Func<VerbRequest, bool>> filterExpression)
        {
            // The as conversion yields null rather than throwing if the base result does not
            // implement IVerbRequestCollectionRequest.
            return base.Filter(filterExpression) as IVerbRequestCollectionRequest;
        }

        /// <inheritdoc />
        public new async Task<IVerbRequestCollectionPage> GetAsync()
        {
            var q = await base.GetAsync();

            return q as IVerbRequestCollectionPage;
        }

        /// <inheritdoc />
        public new async Task<IVerbRequestCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var q = await base.GetAsync(cancellationToken);

            // A base page that is not an IVerbRequestCollectionPage becomes null instead of
            // raising an error.
            return q as IVerbRequestCollectionPage;
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest OrderBy(Expression<System.Func<VerbRequest, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as IVerbRequestCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest Select(Expression<System.Func<VerbRequest, VerbRequest>> selectExpression)
        {
            return base.Select(selectExpression) as IVerbRequestCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as IVerbRequestCollectionRequest;
        }

        /// <summary>
        /// This overload and the next both forward to the matching base Select; splitting or
        /// joining the names is left to the base.
        /// </summary>
        public new IVerbRequestCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IVerbRequestCollectionRequest;
        }

        public new IVerbRequestCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IVerbRequestCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest Skip(int value)
        {
            return base.Skip(value) as IVerbRequestCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbRequestCollectionRequest Take(int value)
        {
            return base.Take(value) as IVerbRequestCollectionRequest;
        }

        /// <summary>
        /// Overrides the base delete for VerbRequest items and is awaited so that provider failures
        /// surface to the caller.
        /// </summary>
        public async override Task DeleteAsync(IEnumerable<VerbRequest> entities, CancellationToken cancellationToken)
        {
            // The client's authentication provider, this request's QueryOptions and the caller's
            // cancellation token are passed through unchanged, while the third argument is given
            // as null.
            await Client.Provider.DeleteAsync<VerbRequest>(Client.AuthenticationProvider, entities, null, QueryOptions, cancellationToken);
        }
    }
}
