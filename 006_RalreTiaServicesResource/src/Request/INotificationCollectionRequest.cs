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
    /// The request for a collection of <see cref="Notification"/> objects.
    /// </summary>
    public interface INotificationCollectionRequest : IQueryableEntityCollectionRequest<Notification>
    {
        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Filter(Expression<Func<Notification, bool>> filterExpression);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest OrderBy(Expression<Func<Notification, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Skip(int value);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Select(Expression<Func<Notification, Notification>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INotificationCollectionRequest Select(string fields);

        /// <summary>
        /// Gets the page of Notification objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<INotificationCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Notification objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<INotificationCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="INotificationCollectionRequest"/>
    /// </summary>
    public interface INotificationCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Notification object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Notification to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        INotificationRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an INotificationCollectionRequest with access to query and navigate a collection of Notifications.
        /// </summary>
        /// <returns>An INotificationCollectionRequest object typed for notification requests.</returns>
        INotificationCollectionRequest Request();

        /// <summary>
        /// Crreates an INotificationCollectionRequest with access to query and navigation a collection of Notifications.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An INotificationCollectionRequest object typed for notification requests.</returns>
        INotificationCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for NotificationMetaData.
        /// </summary>
        /// <returns>An INotificationMetaDataRequest object to request an NotificationMetaData.</returns>
        INotificationMetaDataRequest MetaData();
    }
}
