namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Cost object.
    /// </summary>
    public interface ICostRequest : IQueryableEntityRequest<Cost>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated ICostRequest.</returns>
        new ICostRequest Select(Expression<Func<Cost, Cost>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICostRequest.</returns>
        new ICostRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICostRequest.</returns>
        new ICostRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated ICostRequest.</returns>
        new ICostRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an ICostRequest.
    /// </summary>
    public interface ICostRequestBuilder
    {
        /// <summary>
        /// Creates an ICostRequest with access to query and navigate a Cost.
        /// </summary>
        /// <returns>An ICostRequest object for interogating a specific Cost type.</returns>
        ICostRequest Request();

        /// <summary>
        /// Creates an ICostRequest with access to query and navigate a Cost.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICostRequest object for interogating a specific Cost type.</returns>
        ICostRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Cost"/> objects
        /// </summary>
        ICostArtefactRequestBuilder Artefacts { get; }
    }

}
