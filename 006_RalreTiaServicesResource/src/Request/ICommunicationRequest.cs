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
    /// The request for single Communication object.
    /// </summary>
    public interface ICommunicationRequest : IQueryableEntityRequest<Communication>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated ICommunicationRequest.</returns>
        new ICommunicationRequest Select(Expression<Func<Communication, Communication>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICommunicationRequest.</returns>
        new ICommunicationRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICommunicationRequest.</returns>
        new ICommunicationRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated ICommunicationRequest.</returns>
        new ICommunicationRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an ICommunicationRequest.
    /// </summary>
    public interface ICommunicationRequestBuilder
    {
        /// <summary>
        /// Creates an ICommunicationRequest with access to query and navigate a Communication.
        /// </summary>
        /// <returns>An ICommunicationRequest object for interogating a specific Communication type.</returns>
        ICommunicationRequest Request();

        /// <summary>
        /// Creates an ICommunicationRequest with access to query and navigate a Communication.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICommunicationRequest object for interogating a specific Communication type.</returns>
        ICommunicationRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Communication"/> objects
        /// </summary>
        ICommunicationArtefactRequestBuilder Artefacts { get; }
    }

}
