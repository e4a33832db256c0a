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
    /// The request for a collection of <see cref="Note"/> objects.
    /// </summary>
    public interface INoteCollectionRequest : IQueryableEntityCollectionRequest<Note>
    {
        /// <summary>
        /// Sets a Select clause expression for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="selectExpression">The Select clause expression.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Select(Expression<Func<Note, Note>> selectExpression);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Select(params string[] field);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Select(IEnumerable<string> fields);

        /// <summary>
        /// Sets a Select clause for the request.
        /// When not set, all fields for the object will be returned from the service.
        /// </summary>
        /// <param name="fields">The comma separated list of fields to select.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Select(string fields);

        /// <summary>
        /// Sets a Take clause for the request.
        /// </summary>
        /// <param name="value">The Take value to set.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Take(int value);

        /// <summary>
        /// Sets a Filter expression for the request.
        /// </summary>
        /// <param name="filterExpression">The Filter expression.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Filter(Expression<Func<Note, bool>> filterExpression);

        /// <summary>
        /// Sets a Skip clause for the request.
        /// </summary>
        /// <param name="value">The Skip value to set.</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest Skip(int value);

        /// <summary>
        /// Sets an OrderBy expression for the request.
        /// </summary>
        /// <param name="orderByExpression">The OrderBy expression.</param>
        /// <param name="direction">The sort direction to use (descending is default).</param>
        /// <returns>The request object.</returns>
        new INoteCollectionRequest OrderBy(Expression<Func<Note, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Descending);

        /// <summary>
        /// Gets the page of Note objects for the request.
        /// </summary>
        /// <returns>A task awaiting the collection page.</returns>
        Task<INoteCollectionPage> GetAsync();

        /// <summary>
        /// Gets the page of Note objects for the request.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token</param>
        /// <returns>A task awaiting the collection page.</returns>
        Task<INoteCollectionPage> GetAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// The interface for building a <see cref="INoteCollectionRequest"/>
    /// </summary>
    public interface INoteCollectionRequestBuilder
    {
        /// <summary>
        /// Accesss a request object to request a Note object via Id.
        /// </summary>
        /// <param name="identifier">The entity Id (id_field) of the Note to access.</param>
        /// <returns>A request builder to request a singular object.</returns>
        INoteRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// Creates an INoteCollectionRequest with access to query and navigate a collection of Notes.
        /// </summary>
        /// <returns>An INoteCollectionRequest object typed for note requests.</returns>
        INoteCollectionRequest Request();

        /// <summary>
        /// Crreates an INoteCollectionRequest with access to query and navigation a collection of Notes.
        /// </summary>
        /// <param name="queryOptions">The query options to include in the URL query string for the request.</param>
        /// <returns>An INoteCollectionRequest object typed for note requests.</returns>
        INoteCollectionRequest Request(QueryOptions options);

        /// <summary>
        /// Gets the meta data request to query meta data for NoteMetaData.
        /// </summary>
        /// <returns>An INoteMetaDataRequest object to request an NoteMetaData.</returns>
        INoteMetaDataRequest MetaData();
    }
}
