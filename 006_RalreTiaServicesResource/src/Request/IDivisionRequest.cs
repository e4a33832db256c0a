namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Division object.
    /// </summary>
    public interface IDivisionRequest : IQueryableEntityRequest<Division>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated IDivisionRequest.</returns>
        new IDivisionRequest Select(Expression<Func<Division, Division>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IDivisionRequest.</returns>
        new IDivisionRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IDivisionRequest.</returns>
        new IDivisionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated IDivisionRequest.</returns>
        new IDivisionRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an IDivisionRequest.
    /// </summary>
    public interface IDivisionRequestBuilder
    {
        /// <summary>
        /// Creates an IDivisionRequest with access to query and navigate a Division.
        /// </summary>
        /// <returns>An IDivisionRequest object for interogating a specific Division type.</returns>
        IDivisionRequest Request();

        /// <summary>
        /// Creates an IDivisionRequest with access to query and navigate a Division.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IDivisionRequest object for interogating a specific Division type.</returns>
        IDivisionRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Division"/> objects
        /// </summary>
        IDivisionArtefactRequestBuilder Artefacts { get; }
    }

}
