using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
	using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface IAccountGroupRequest
    /// </summary>
	public interface IAccountGroupRequest : IQueryableEntityRequest<AccountGroup>
    {
        /// <summary>
        /// Adds the specified expression to the request.
        /// </summary>
        /// <param name="selectExpression">The expression to select from entity.</param>
        /// <returns></returns>
        IAccountGroupRequest Select(Expression<Func<AccountGroup, AccountGroup>> selectExpression);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="field">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountGroupRequest Select(params string[] field);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The array of fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountGroupRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Adds the specified values to the request.
        /// </summary>
        /// <param name="fields">The fields to select from entity.</param>
        /// <returns>The request object to select.</returns>
        new IAccountGroupRequest Select(string fields);
    }
}
