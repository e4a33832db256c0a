namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The interface for accessing a paginated collection of Customer objects.
    /// </summary>
    public interface ICustomerCollectionRequest : IQueryableEntityCollectionRequest<Customer>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Select(Expression<Func<Customer, Customer>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="field">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Filter(Expression<Func<Customer, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new ICustomerCollectionRequest OrderBy(Expression<Func<Customer, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Customer objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICustomerCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Customer objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<ICustomerCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="ICustomerCollectionRequest"/>
    /// </summary>
    public interface ICustomerCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Customer object via Id.
        /// </summary>
        /// <param name="id">The entity Id (id_field) of the Customer to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        ICustomerRequestBuilder this[string id] { get; }

        /// <summary>
        /// Creates an ICustomerCollectionRequest with access to query and navigate a collection of Customers.
        /// </summary>
        /// <returns>An ICustomerCollectionRequest object typed for customer requests.</returns>
        ICustomerCollectionRequest Request();

        /// <summary>
        /// Creates an ICustomerCollectionRequest with access to query and navigate a collection of Customers.
        /// </summary>
        /// <param name="options">The query options to include in the URL query string for the request.</param>
        /// <returns>An ICustomerCollectionRequest object typed for customer requests.</returns>
        ICustomerCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for CustomerMetaData.
        /// </summary>
        /// <returns>An ICustomerMetaDataRequest object to request an CustomerMetaData.</returns>
        ICustomerMetaDataRequest MetaData();
    }
}
