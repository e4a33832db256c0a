using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
	using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface IAccountRequest
    /// </summary>
	public interface IAccountRequest : IQueryableEntityRequest<Account>
    {
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The expression to select from entity.</param>
        /// <returns></returns>
        IAccountRequest Select(Expression<Func<Account, Account>> selectExpression);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="field">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountRequest Select(params string[] field);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountRequest Select(string fields);
    }
}
