namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The request for single Notification object.
    /// </summary>
    public interface INotificationRequest : IQueryableEntityRequest<Notification>
    {
        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="selectExpression">The Select expression to set.</param>
        /// <returns>The updated INotificationRequest.</returns>
        new INotificationRequest Select(Expression<Func<Notification, Notification>> selectExpression);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="field">The list of fields to select.</param>
        /// <returns>The updated INotificationRequest.</returns>
        new INotificationRequest Select(params string[] field);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The updated INotificationRequest.</returns>
        new INotificationRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets the Select clause for the request.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The updated INotificationRequest.</returns>
        new INotificationRequest Select(string fields);
    }

    /// <summary>
    /// The interface for building an INotificationRequest.
    /// </summary>
    public interface INotificationRequestBuilder
    {
        /// <summary>
        /// Creates an INotificationRequest with access to query and navigate a Notification.
        /// </summary>
        /// <returns>An INotificationRequest object for interogating a specific Notification type.</returns>
        INotificationRequest Request();

        /// <summary>
        /// Creates an INotificationRequest with access to query and navigate a Notification.
        /// </summary>
        /// <param name="options">The query options to include in the URL query string for the request.</param>
        /// <returns>An INotificationRequest object for interogating a specific Notification type.</returns>
        INotificationRequest Request(QueryOptions options);

        /// <summary>
        /// The request builder for accessing the artefacts of a <see cref="Notification"/>.
        /// </summary>
        INotificationArtefactRequestBuilder Artefacts { get; }
    }

}
