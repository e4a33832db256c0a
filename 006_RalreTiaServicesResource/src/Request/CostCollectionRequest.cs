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
    /// The type CostCollectionRequest.
    /// </summary>
    public partial class CostCollectionRequest : QueryableEntityCollectionRequest<Cost>, ICostCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CostCollectionRequest"/> class.
        /// </summary>
        public CostCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options) { }

        /// <summary>
        /// Enumerates and processes the expected entites by passing through the provided <see cref="EntityResultCallback{RalreTia.Services.Resource.Model.Cost}"/>.
        /// </summary>
        /// <param name="results">The list of results.</param>
        /// <returns>An object containing the results of the expected entity.</returns>
        protected override ICollectionPage<Cost> CreatePage(IEnumerable<Cost> results)
        {
            // ToList runs the results once, so a deferred query is evaluated here and later
            // changes to its source do not reach the page. A null sequence throws
            // ArgumentNullException.
            return new CostCollectionPage(results.ToList());
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Filter(Expression<Func<Cost, bool>> filterExpression)
        {
            // The new modifier hides the base Filter only for callers holding this type or
            // ICostCollectionRequest. If the base result is not an ICostCollectionRequest, as
            // yields null instead of throwing.
            return base.Filter(filterExpression) as ICostCollectionRequest;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The collection page.</returns>
        public new async Task<ICostCollectionPage> GetAsync()
        {
            // Await happens before as, so the finished page is cast, and a page of another type
            // becomes null.
            return await base.GetAsync() as ICostCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The collection page.</returns>
        public new async Task<ICostCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            // Cancellation is entirely up to the base call that receives this token.
            return await base.GetAsync(cancellationToken) as ICostCollectionPage;
        }
        
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression.</param>
        /// <param name="direction">The direction od the order by operation</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest OrderBy(Expression<Func<Cost, object>> orderByExpression, OrderByDirection direction)
        {
            // Direction is required here; only the customer request defaults it to ascending.
            return base.OrderBy(orderByExpression, direction) as ICostCollectionRequest;
        }

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Select(Expression<Func<Cost, Cost>> selectExpression)
        {
            return base.Select(selectExpression) as ICostCollectionRequest;
        }

        /// <summary>
        /// Adds the specified field to the select query string.
        /// </summary>
        /// <param name="field">The array of fields.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Select(params string[] field)
        {
            // Calling Select with one string picks the comma-delimited overload, not this one.
            return base.Select(field) as ICostCollectionRequest;
        }

        /// <summary>
        /// Adds the specified list of strings to the select query string.
        /// </summary>
        /// <param name="fields">The list of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICostCollectionRequest;
        }

        /// <summary>
        /// Adds the specified string fields to the select query string.
        /// </summary>
        /// <param name="fields">The comma-delimeted string of fields to return.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ICostCollectionRequest;
        }
        
        /// <summary>
        /// Skips the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to skip.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ICostCollectionRequest;
        }

        /// <summary>
        /// Takes the specified value in the request.
        /// </summary>
        /// <param name="value">The value of the number of results to take.</param>
        /// <returns>The request object to send.</returns>
        public new ICostCollectionRequest Take(int value)
        {
            // No range check is made here; whatever the base accepts for the count is sent.
            return base.Take(value) as ICostCollectionRequest;
        }

    }
}
