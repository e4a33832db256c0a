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
    /// The interface for accessing a paginated collection of Contact objects.
    /// </summary>
    public interface IContactCollectionRequest : IQueryableEntityCollectionRequest<Contact>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Select(Expression<Func<Contact, Contact>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Filter(Expression<Func<Contact, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new IContactCollectionRequest OrderBy(Expression<Func<Contact, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Contact objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IContactCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Contact objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IContactCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="IContactCollectionRequest"/>
    /// </summary>
    public interface IContactCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Contact object via Id.
        /// </summary>
        /// <param name="identifer">The entity Id (id_field) of the Contact to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        IContactRequestBuilder this[string identifer] { get; }

        /// <summary>
        /// Creates an IContactCollectionRequest with access to query and navigate a collection of Contacts.
        /// </summary>
        /// <returns>An IContactCollectionRequest object typed for contact requests.</returns>
        IContactCollectionRequest Request();

        /// <summary>
        /// Crreates an IContactCollectionRequest with access to query and navigation a collection of Contacts.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IContactCollectionRequest object typed for contact requests.</returns>
        IContactCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for ContactMetaData.
        /// </summary>
        /// <returns>An IContactMetaDataRequest object to request an ContactMetaData.</returns>
        IContactMetaDataRequest MetaData();
    }
}
