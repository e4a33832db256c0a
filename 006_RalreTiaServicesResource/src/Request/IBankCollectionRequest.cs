using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The interface IBankCollectionRequest.
    /// </summary>
	public interface IBankCollectionRequest : IQueryableEntityCollectionRequest<Bank>
    {
             /// <summary>
             /// The expression overload has no "new" modifier because the base interface has no
             /// member with this signature. It returns this interface so that calls can be chained.
             /// </summary>
             IBankCollectionRequest Select(Expression<Func<Bank, Bank>> selectExpression);

        /// <summary>
        /// The "new" overloads hide the base members only to return IBankCollectionRequest, which
        /// keeps a chain typed for banks after each call.
        /// </summary>
        new IBankCollectionRequest Select(params string[] field);

        new IBankCollectionRequest Select(IEnumerable<string> fields);

        new IBankCollectionRequest Select(string fields);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to take.</param>
        /// <returns>The request object to clause.</returns>
        new IBankCollectionRequest Take(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression to filter by.</param>
        /// <returns>The request object to clause.</returns>
            IBankCollectionRequest Filter(Expression<Func<Bank, bool>> filterExpression);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to skip.</param>
        /// <returns>The request object to clause.</returns>
        new IBankCollectionRequest Skip(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression to sort request results by.</param>
        /// <param name="direction">The sort direction of fields, ASC or DESC.</param>
        /// <returns>The request object to clause.</returns>
        new IBankCollectionRequest OrderBy(Expression<Func<Bank, object>> orderByExpression, OrderByDirection direction = OrderByDirection.NONE);

        /// <summary>
        /// Gets the bank collection page asynchronous.
        /// </summary>
        /// <returns></returns>
        new Task<IBankCollectionPage> GetAsync();
 
        /// <summary>
        /// Gets the bank collection page asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        new Task<IBankCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
