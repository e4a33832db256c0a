using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{

    /// <summary>
    /// The type DivisionCollectionRequest.
    /// </summary>
    public partial class DivisionCollectionRequest : QueryableEntityCollectionRequest<Division>, IDivisionCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DivisionCollectionRequest"/> class.
        /// </summary>
        public DivisionCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options) { }

        /// <summary>
        /// Enumerates and processes the expected entites by passing through the provided <see cref="EntityResultCallback{RalreTia.Services.Resource.Model.Division}"/>.
        /// </summary>
        /// <param name="results">The list of results.</param>
        /// <returns>An object containing the results of the expected entity.</returns>
        protected override ICollectionPage<Division> CreatePage(IEnumerable<Division> results)
        {
            // ToList evaluates the results once, so a deferred sequence runs here and the page
            // keeps a separate list. A null sequence throws ArgumentNullException.
            return new DivisionCollectionPage(results.ToList());
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Filter(Expression<Func<Division, bool>> filterExpression)
        {
            // The new modifier hides the base Filter only when the caller holds this type or
            // IDivisionCollectionRequest. A base result of another type becomes null through as.
            return base.Filter(filterExpression) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The collection page.</returns>
        public new async Task<IDivisionCollectionPage> GetAsync()
        {
            // Await runs before the as cast, so the page, not the task, is cast; a page of another
            // type gives null.
            return await base.GetAsync() as IDivisionCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The collection page.</returns>
        public new async Task<IDivisionCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            // The token is only forwarded; the base call decides what cancelling does.
            return await base.GetAsync(cancellationToken) as IDivisionCollectionPage;
        }
        
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression.</param>
        /// <param name="direction">The direction od the order by operation</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest OrderBy(Expression<Func<Division, object>> orderByExpression, OrderByDirection direction)
        {
            // Direction has no default here, so it must be given on every call.
            return base.OrderBy(orderByExpression, direction) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Select(Expression<Func<Division, Division>> selectExpression)
        {
            return base.Select(selectExpression) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Adds the specified field to the select query string.
        /// </summary>
        /// <param name="field">The array of fields.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Select(params string[] field)
        {
            // One string argument picks the comma-delimited overload instead of this params
            // overload.
            return base.Select(field) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Adds the specified list of strings to the select query string.
        /// </summary>
        /// <param name="fields">The list of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Adds the specified string fields to the select query string.
        /// </summary>
        /// <param name="fields">The comma-delimeted string of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Skips the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to skip.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Skip(int value)
        {
            // The value is not checked here; negative or zero handling is left to the base.
            return base.Skip(value) as IDivisionCollectionRequest;
        }

        /// <summary>
        /// Takes the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to take.</param>
        /// <returns>The request object to send.</returns>
        public new IDivisionCollectionRequest Take(int value)
        {
            return base.Take(value) as IDivisionCollectionRequest;
        }

    }
}
