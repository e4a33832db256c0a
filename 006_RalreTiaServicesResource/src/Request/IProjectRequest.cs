namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Project object.
    /// </summary>
    public interface IProjectRequest : IQueryableEntityRequest<Project>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated IProjectRequest.</returns>
        new IProjectRequest Select(Expression<Func<Project, Project>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IProjectRequest.</returns>
        new IProjectRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IProjectRequest.</returns>
        new IProjectRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated IProjectRequest.</returns>
        new IProjectRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an IProjectRequest.
    /// </summary>
    public interface IProjectRequestBuilder
    {
        /// <summary>
        /// Creates an IProjectRequest with access to query and navigate a Project.
        /// </summary>
        /// <returns>An IProjectRequest object for interogating a specific Project type.</returns>
        IProjectRequest Request();

        /// <summary>
        /// Creates an IProjectRequest with access to query and navigate a Project.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IProjectRequest object for interogating a specific Project type.</returns>
        IProjectRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Project"/> objects
        /// </summary>
        IProjectArtefactRequestBuilder Artefacts { get; }
    }

}
