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
    /// The request for single Company object.
    /// </summary>
    public interface ICompanyRequest : IQueryableEntityRequest<Company>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated ICompanyRequest.</returns>
        new ICompanyRequest Select(Expression<Func<Company, Company>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICompanyRequest.</returns>
        new ICompanyRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated ICompanyRequest.</returns>
        new ICompanyRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated ICompanyRequest.</returns>
        new ICompanyRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an ICompanyRequest.
    /// </summary>
    public interface ICompanyRequestBuilder
    {
        /// <summary>
        /// Creates an ICompanyRequest with access to query and navigate a Company.
        /// </summary>
        /// <returns>An ICompanyRequest object for interogating a specific Company type.</returns>
        ICompanyRequest Request();

        /// <summary>
        /// Creates an ICompanyRequest with access to query and navigate a Company.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICompanyRequest object for interogating a specific Company type.</returns>
        ICompanyRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the collection of <see cref="Company"/> objects
        /// </summary>
        ICompanyArtefactRequestBuilder Artefacts { get; }
    }

}
