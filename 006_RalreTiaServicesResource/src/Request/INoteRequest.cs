namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Interfaces;
    using RalreTia.Services.Resource.Core.Model.MetaData;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Note object.
    /// </summary>
    public interface INoteRequest : IQueryableEntityRequest<Note>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated INoteRequest.</returns>
        new INoteRequest Select(Expression<Func<Note, Note>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated INoteRequest.</returns>
        new INoteRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated INoteRequest.</returns>
        new INoteRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated INoteRequest.</returns>
        new INoteRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an INoteRequest.
    /// </summary>
    public interface INoteRequestBuilder
    {
        /// <summary>
        /// Creates an INoteRequest with access to query and navigate a Note.
        /// </summary>
        /// <returns>An INoteRequest object for interogating a specific Note type.</returns>
        INoteRequest Request();

        /// <summary>
        /// Creates an INoteRequest with access to query and navigate a Note.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An INoteRequest object for interogating a specific Note type.</returns>
        INoteRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Note"/> objects
        /// </summary>
        INoteArtefactRequestBuilder Artefacts { get; }
    }

}
