namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type NotificationRequest.
    /// </summary>
    public class NotificationRequest : QueryableEntityRequest<Notification>, INotificationRequest
    {
        #region Constructors

        /// <summary>
        /// Constructs a new NotificationRequest.
        /// </summary>
        /// <param name="identifier">the primary key for the entity</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header option name value pairs for the request.</param>
        public NotificationRequest(string identifier, IEntityClient client, QueryOptions options) 
            : base(identifier, client, options)
        {
        }

        #endregion

        /// <summary>
        /// Instantiates a new INotificationRequest with the given Select expression.
        /// </summary>
        /// <param name="selectExpression">A projection expression for specifying which Notification fields to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INotificationRequest Select(Expression<Func<Notification, Notification>> selectExpression)
        {
            // Using "as" means a request of the wrong type comes back as null instead of raising
            // an exception.
            return base.Select(selectExpression) as INotificationRequest;
        }

        /// <summary>
        /// Instantiates a new INotificationRequest with the given Select expression.
        /// </summary>
        /// <param name="field">A list of field names to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INotificationRequest Select(params string[] field)
        {
            // A call with no arguments binds here with an empty array, so what gets selected
            // depends on the base's handling of an empty list.
            return base.Select(field) as INotificationRequest;
        }

        /// <summary>
        /// Instantiates a new INotificationRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INotificationRequest Select(string fields)
        {
            // A single string argument picks this overload over the params one.
            return base.Select(fields) as INotificationRequest;
        }

        /// <summary>
        /// Instantiates a new INotificationRequest with the given Select expression.
        /// </summary>
        /// <param name="fields">A field name to include in the response.</param>
        /// <returns>The request object to send.</returns>
        public new INotificationRequest Select(IEnumerable<string> fields)
        {
            // The result is null if the base request does not implement INotificationRequest.
            return base.Select(fields) as INotificationRequest;
        }
    }
}
