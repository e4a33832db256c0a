namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using RalreTia.Services.Resource.Core;
	using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface IAccountGroupCollectionRequest.
    /// </summary>
	public interface IAccountGroupCollectionRequest : IQueryableEntityCollectionRequest<AccountGroup>
    {
             /// <summary>
             /// The expression overload has no "new" modifier because the base interface has no
             /// member with this signature. It returns this interface so that calls can be chained.
             /// </summary>
             IAccountGroupCollectionRequest Select(Expression<Func<AccountGroup, AccountGroup>> selectExpression);

        /// <summary>
        /// The "new" overloads hide the base members only to return IAccountGroupCollectionRequest,
        /// which keeps a chain typed for account groups after each call.
        /// </summary>
        new IAccountGroupCollectionRequest Select(params string[] field);

        new IAccountGroupCollectionRequest Select(IEnumerable<string> fields);

        new IAccountGroupCollectionRequest Select(string fields);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to take.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountGroupCollectionRequest Take(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression to filter by.</param>
        /// <returns>The request object to clause.</returns>
            IAccountGroupCollectionRequest Filter(Expression<Func<AccountGroup, bool>> filterExpression);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to skip.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountGroupCollectionRequest Skip(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression to sort request results by.</param>
        /// <param name="direction">The sort direction of fields, ASC or DESC.</param>
        /// <returns>The request object to clause.</returns>
        new IAccountGroupCollectionRequest OrderBy(Expression<Func<AccountGroup, object>> orderByExpression, OrderByDirection direction = OrderByDirection.NONE);

        /// <summary>
        /// Gets the account group collection page asynchronous.
        /// </summary>
        /// <returns></returns>
        new Task<IAccountGroupCollectionPage> GetAsync();
 
        /// <summary>
        /// Gets the account group collection page asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        new Task<IAccountGroupCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
