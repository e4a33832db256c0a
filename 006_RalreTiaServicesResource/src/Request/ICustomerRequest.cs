namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Customer object.
    /// </summary>
    public interface ICustomerRequest : IQueryableEntityRequest<Customer>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated ICustomerRequest.</returns>
        new ICustomerRequest Select(Expression<Func<Customer, Customer>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="field">The list of fields to select.</param>
        /// <returns>The updated ICustomerRequest.</returns>
        new ICustomerRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICustomerRequest.</returns>
        new ICustomerRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated ICustomerRequest.</returns>
        new ICustomerRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an ICustomerRequest.
    /// </summary>
    public interface ICustomerRequestBuilder
    {
        /// <summary>
        /// Creates an ICustomerRequest with access to query and navigate a Customer.
        /// </summary>
        /// <returns>An ICustomerRequest object for interogating a specific Customer type.</returns>
        ICustomerRequest Request();

        /// <summary>
        /// Creates an ICustomerRequest with access to query and navigate a Customer.
        /// </summary>
        /// <param name="options">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICustomerRequest object for interogating a specific Customer type.</returns>
        ICustomerRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the artefacts of a <see cref="Customer"/>.
        /// </summary>
        ICustomerArtefactRequestBuilder Artefacts { get; }
    }

}
