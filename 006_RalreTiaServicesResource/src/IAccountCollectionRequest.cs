using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The interface IAccountCollectionRequest.
    /// </summary>
	public interface IAccountCollectionRequest : IQueryableEntityCollectionRequest<Account>
    {
             /// <summary>
             /// The expression overload has no "new" modifier because the base interface has no
             /// member with this signature. It returns this interface so that calls can be chained.
             /// </summary>
             IAccountCollectionRequest Select(Expression<Func<Account, Account>> selectExpression);

        /// <summary>
        /// The "new" overloads hide the base members only to return IAccountCollectionRequest,
        /// which keeps a chain typed for accounts after each call.
        /// </summary>
        new IAccountCollectionRequest Select(params string[] field);

        new IAccountCollectionRequest Select(IEnumerable<string> fields);

        new IAccountCollectionRequest Select(string fields);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to take.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountCollectionRequest Take(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression to filter by.</param>
        /// <returns>The request object to clause.</returns>
            IAccountCollectionRequest Filter(Expression<Func<Account, bool>> filterExpression);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to skip.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountCollectionRequest Skip(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression to sort request results by.</param>
        /// <param name="direction">The sort direction of fields, ASC or DESC.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountCollectionRequest OrderBy(Expression<Func<Account, object>> orderByExpression, OrderByDirection direction = OrderByDirection.NONE);

        /// <summary>
        /// Gets the account collection page asynchronous.
        /// </summary>
        /// <returns></returns>
        new Task<IAccountCollectionPage> GetAsync();
 
        /// <summary>
        /// Gets the account collection page asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        new Task<IAccountCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
