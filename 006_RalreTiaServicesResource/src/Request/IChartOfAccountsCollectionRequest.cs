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
    /// The interface IChartOfAccountsCollectionRequest.
    /// </summary>
	public interface IChartOfAccountsCollectionRequest : IQueryableEntityCollectionRequest<ChartOfAccounts>
    {
             /// <summary>
             /// The expression overload has no "new" modifier because the base interface has no
             /// member with this signature. It returns this interface so that calls can be chained.
             /// </summary>
             IChartOfAccountsCollectionRequest Select(Expression<Func<ChartOfAccounts, ChartOfAccounts>> selectExpression);

        /// <summary>
        /// The "new" overloads hide the base members only to return
        /// IChartOfAccountsCollectionRequest, which keeps a chain typed for charts of accounts
        /// after each call.
        /// </summary>
        new IChartOfAccountsCollectionRequest Select(params string[] field);

        new IChartOfAccountsCollectionRequest Select(IEnumerable<string> fields);

        new IChartOfAccountsCollectionRequest Select(string fields);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to take.</param>
        /// <returns>The request object to clause.</returns>
        new IChartOfAccountsCollectionRequest Take(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="filterExpression">The expression to filter by.</param>
        /// <returns>The request object to clause.</returns>
            IChartOfAccountsCollectionRequest Filter(Expression<Func<ChartOfAccounts, bool>> filterExpression);

        /// <summary>
        /// Adds the specified value to the request.
        /// </summary>
        /// <param name="value">The value to skip.</param>
        /// <returns>The request object to clause.</returns>
        new IChartOfAccountsCollectionRequest Skip(int value);

        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="orderByExpression">The expression to sort request results by.</param>
        /// <param name="direction">The sort direction of fields, ASC or DESC.</param>
        /// <returns>The request object to clause.</returns>
        new IChartOfAccountsCollectionRequest OrderBy(Expression<Func<ChartOfAccounts, object>> orderByExpression, OrderByDirection direction = OrderByDirection.NONE);

        /// <summary>
        /// Gets the chart of accounts collection page asynchronous.
        /// </summary>
        /// <returns></returns>
        new Task<IChartOfAccountsCollectionPage> GetAsync();
 
        /// <summary>
        /// Gets the chart of accounts collection page asynchronous.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        new Task<IChartOfAccountsCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
