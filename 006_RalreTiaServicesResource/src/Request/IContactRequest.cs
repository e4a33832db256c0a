namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Contact object.
    /// </summary>
    public interface IContactRequest : IQueryableEntityRequest<Contact>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated IContactRequest.</returns>
        new IContactRequest Select(Expression<Func<Contact, Contact>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IContactRequest.</returns>
        new IContactRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated IContactRequest.</returns>
        new IContactRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated IContactRequest.</returns>
        new IContactRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an IContactRequest.
    /// </summary>
    public interface IContactRequestBuilder
    {
        /// <summary>
        /// Creates an IContactRequest with access to query and navigate a Contact.
        /// </summary>
        /// <returns>An IContactRequest object for interogating a specific Contact type.</returns>
        IContactRequest Request();

        /// <summary>
        /// Creates an IContactRequest with access to query and navigate a Contact.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IContactRequest object for interogating a specific Contact type.</returns>
        IContactRequest Request(QueryOptions queryOptions);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Contact"/> objects
        /// </summary>
        IContactArtefactRequestBuilder Artefacts { get; }
    }

}
