using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
	using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface IChartOfAccountsRequest
    /// </summary>
	public interface IChartOfAccountsRequest : IQueryableEntityRequest<ChartOfAccounts>
    {
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The expression to select from entity.</param>
        /// <returns></returns>
        IChartOfAccountsRequest Select(Expression<Func<ChartOfAccounts, ChartOfAccounts>> selectExpression);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="field">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IChartOfAccountsRequest Select(params string[] field);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IChartOfAccountsRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IChartOfAccountsRequest Select(string fields);
    }
}
