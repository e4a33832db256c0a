namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Interfaces;
    using RalreTia.Services.Resource.Core.Model.MetaData;
    using RalreTia.Services.Resource.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The request for a collection of <see cref="Communication"/> objects.
    /// </summary>
    public interface ICommunicationCollectionRequest : IQueryableEntityCollectionRequest<Communication>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Select(Expression<Func<Communication, Communication>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Filter(Expression<Func<Communication, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new ICommunicationCollectionRequest OrderBy(Expression<Func<Communication, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Communication objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICommunicationCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Communication objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICommunicationCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="ICommunicationCollectionRequest"/>
    /// </summary>
    public interface ICommunicationCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Communication object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Communication to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        ICommunicationRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an ICommunicationCollectionRequest with access to query and navigate a collection of Communications.
        /// </summary>
        /// <returns>An ICommunicationCollectionRequest object typed for communication requests.</returns>
        ICommunicationCollectionRequest Request();

        /// <summary>
        /// Crreates an ICommunicationCollectionRequest with access to query and navigation a collection of Communications.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICommunicationCollectionRequest object typed for communication requests.</returns>
        ICommunicationCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for CommunicationMetaData.
        /// </summary>
        /// <returns>An ICommunicationMetaDataRequest object to request an CommunicationMetaData.</returns>
        ICommunicationMetaDataRequest MetaData();
    }
}
