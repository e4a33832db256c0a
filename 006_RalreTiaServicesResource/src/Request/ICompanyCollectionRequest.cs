namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Net.Http;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface for accessing a paginated collection of Company objects.
    /// </summary>
    public interface ICompanyCollectionRequest : IQueryableEntityCollectionRequest<Company>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Select(Expression<Func<Company, Company>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Filter(Expression<Func<Company, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new ICompanyCollectionRequest OrderBy(Expression<Func<Company, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Company objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICompanyCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Company objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICompanyCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="ICompanyCollectionRequest"/>
    /// </summary>
    public interface ICompanyCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Company object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Company to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        ICompanyRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an ICompanyCollectionRequest with access to query and navigate a collection of Companys.
        /// </summary>
        /// <returns>An ICompanyCollectionRequest object typed for company requests.</returns>
        ICompanyCollectionRequest Request();

        /// <summary>
        /// Crreates an ICompanyCollectionRequest with access to query and navigation a collection of Companys.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICompanyCollectionRequest object typed for company requests.</returns>
        ICompanyCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for CompanyMetaData.
        /// </summary>
        /// <returns>An ICompanyMetaDataRequest object to request an CompanyMetaData.</returns>
        ICompanyMetaDataRequest MetaData();
    }
}
