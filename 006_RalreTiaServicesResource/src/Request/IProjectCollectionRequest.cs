namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The request for a collection of <see cref="Project"/> objects.
    /// </summary>
    public interface IProjectCollectionRequest : IQueryableEntityCollectionRequest<Project>
    {
        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Filter(Expression<Func<Project, bool>> filterExpression);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest OrderBy(Expression<Func<Project, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Skip(int value);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Select(Expression<Func<Project, Project>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new IProjectCollectionRequest Select(string fields);

        /// <summary>
        /// Gets the page of Project objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IProjectCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Project objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<IProjectCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="IProjectCollectionRequest"/>
    /// </summary>
    public interface IProjectCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Project object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Project to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        IProjectRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an IProjectCollectionRequest with access to query and navigate a collection of Projects.
        /// </summary>
        /// <returns>An IProjectCollectionRequest object typed for project requests.</returns>
        IProjectCollectionRequest Request();

        /// <summary>
        /// Crreates an IProjectCollectionRequest with access to query and navigation a collection of Projects.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An IProjectCollectionRequest object typed for project requests.</returns>
        IProjectCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for ProjectMetaData.
        /// </summary>
        /// <returns>An IProjectMetaDataRequest object to request an ProjectMetaData.</returns>
        IProjectMetaDataRequest MetaData();
    }
}
