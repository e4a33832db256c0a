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
    /// The interface for accessing a paginated collection of Division objects.
    /// </summary>
    public interface IDivisionCollectionRequest : IQueryableEntityCollectionRequest<Division>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Select(Expression<Func<Division, Division>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Filter(Expression<Func<Division, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new IDivisionCollectionRequest OrderBy(Expression<Func<Division, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Division objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IDivisionCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Division objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IDivisionCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="IDivisionCollectionRequest"/>
    /// </summary>
    public interface IDivisionCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Division object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Division to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        IDivisionRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an IDivisionCollectionRequest with access to query and navigate a collection of Divisions.
        /// </summary>
        /// <returns>An IDivisionCollectionRequest object typed for division requests.</returns>
        IDivisionCollectionRequest Request();

        /// <summary>
        /// Crreates an IDivisionCollectionRequest with access to query and navigation a collection of Divisions.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IDivisionCollectionRequest object typed for division requests.</returns>
        IDivisionCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for DivisionMetaData.
        /// </summary>
        /// <returns>An IDivisionMetaDataRequest object to request an DivisionMetaData.</returns>
        IDivisionMetaDataRequest MetaData();
    }
}
