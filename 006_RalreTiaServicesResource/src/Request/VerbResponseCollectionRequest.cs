/*
 * Gives VerbResponse queries typed results on top of
 * QueryableEntityCollectionRequest<VerbResponse>. Each new method hides its base counterpart,
 * calls it, and converts the result with as to IVerbResponseCollectionRequest or
 * IVerbResponseCollectionPage, so chained calls keep the specific interface. CreatePage wraps
 * fetched items in a VerbResponseCollectionPage. DeleteAsync is overridden to send deletions
 * straight to the client's provider with this request's query options.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    public class VerbResponseCollectionRequest : QueryableEntityCollectionRequest<VerbResponse>
        , IVerbResponseCollectionRequest
    {
        /// <summary>
        /// Creates a new <see cref="VerbResponseCollectionRequest"/>.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header options for request.</param>
        public VerbResponseCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <summary>
        /// ToList materialises the results once, so the page holds a fixed list; empty results give
        /// an empty page.
        /// </summary>
        protected override ICollectionPage<VerbResponse> CreatePage(IEnumerable<VerbResponse> results)
        {
            return new VerbResponseCollectionPage(results.ToList());
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest Filter(Expression<System.Func<VerbResponse, bool>> filterExpression)
        {
            // The as conversion yields null rather than throwing if the base result does not
            // implement IVerbResponseCollectionRequest.
            return base.Filter(filterExpression) as IVerbResponseCollectionRequest;
        }

        /// <inheritdoc />
        public new async Task<IVerbResponseCollectionPage> GetAsync()
        {
            var q = await base.GetAsync();

            return q as IVerbResponseCollectionPage;
        }

        /// <inheritdoc />
        public new async Task<IVerbResponseCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var q = await base.GetAsync(cancellationToken);

            // A base page that is not an IVerbResponseCollectionPage becomes null instead of
            // raising an error.
            return q as IVerbResponseCollectionPage;
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest OrderBy(Expression<System.Func<VerbResponse, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as IVerbResponseCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest Select(Expression<System.Func<VerbResponse, VerbResponse>> selectExpression)
        {
            return base.Select(selectExpression) as IVerbResponseCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as IVerbResponseCollectionRequest;
        }

        /// <summary>
        /// This overload and the next forward to the matching base Select; how the names are split
        /// or joined is decided by the base.
        /// </summary>
        public new IVerbResponseCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IVerbResponseCollectionRequest;
        }

        public new IVerbResponseCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IVerbResponseCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest Skip(int value)
        {
            return base.Skip(value) as IVerbResponseCollectionRequest;
        }

        /// <inheritdoc />
        public new IVerbResponseCollectionRequest Take(int value)
        {
            return base.Take(value) as IVerbResponseCollectionRequest;
        }

        /// <summary>
        /// Overrides the base delete for VerbResponse items and is awaited so that provider
        /// failures reach the caller.
        /// </summary>
        public async override Task DeleteAsync(IEnumerable<VerbResponse> entities, CancellationToken cancellationToken)
        {
            // The client's authentication provider, this request's QueryOptions and the caller's
            // cancellation token go through unchanged, with null as the third argument.
            await Client.Provider.DeleteAsync<VerbResponse>(Client.AuthenticationProvider, entities, null, QueryOptions, cancellationToken);
        }
    }
}
