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
    /// The interface for accessing a paginated collection of Cost objects.
    /// </summary>
    public interface ICostCollectionRequest : IQueryableEntityCollectionRequest<Cost>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Select(Expression<Func<Cost, Cost>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Filter(Expression<Func<Cost, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new ICostCollectionRequest OrderBy(Expression<Func<Cost, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Cost objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICostCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Cost objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICostCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="ICostCollectionRequest"/>
    /// </summary>
    public interface ICostCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Cost object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Cost to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        ICostRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an ICostCollectionRequest with access to query and navigate a collection of Costs.
        /// </summary>
        /// <returns>An ICostCollectionRequest object typed for cost requests.</returns>
        ICostCollectionRequest Request();

        /// <summary>
        /// Crreates an ICostCollectionRequest with access to query and navigation a collection of Costs.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICostCollectionRequest object typed for cost requests.</returns>
        ICostCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for CostMetaData.
        /// </summary>
        /// <returns>An ICostMetaDataRequest object to request an CostMetaData.</returns>
        ICostMetaDataRequest MetaData();
    }
}
