using RalreTia.Services.Resource.Core.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Operations over a whole entity collection; each overload without a token runs like the token
    /// version with no cancellation.
    /// </summary>
    public interface IEntityCollectionRequest<T> : IBaseRequest where T : ModelBase, new()
    {
        /// <summary>
        /// Add Entity for the Request.
        /// </summary>
        /// <param name="entity">The Entity to add to the request.</param>
        /// <returns>The created Entity instance</returns>
        Task<T> AddAsync(T entity);

        /// <summary>
        /// Add Entity for the Request.
        /// </summary>
        /// <param name="entity">The Entity to add to the request.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The created Item instance</returns>
        Task<T> AddAsync(T entity, CancellationToken cancellationToken);

        /// <summary>
        /// Add Entities for the Request.
        /// </summary>
        /// <param name="entities">The Entities to add to the request.</param>
        /// <returns>The created Entities instance</returns>
        Task<IEnumerable<T>> AddAsync(IEnumerable<T> entities);

        /// <summary>
        /// Add Entities for the Request.
        /// </summary>
        /// <param name="entities">The Entities to add to the request.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The created Entities instance</returns>
        Task<IEnumerable<T>> AddAsync(IEnumerable<T> entities, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the list of Items.
        /// </summary>
        /// <returns>The collection page response.</returns>
        Task<ICollectionPage<T>> GetAsync();

        /// <summary>
        /// Gets the list of Items.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The collection page response.</returns>
        Task<ICollectionPage<T>> GetAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Attempts to update the entity and returns the updated entity.
        /// </summary>
        /// <param name="entities">The entities to update.</param>
        /// <returns>The updated Entities.</returns>
        Task<IEnumerable<T>> UpdateAsync(IEnumerable<T> entities);

        /// <summary>
        /// Attempts to update the entity and returns the updated entity.
        /// </summary>
        /// <param name="entities">The entities to update.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The updated Entities.</returns>
        Task<IEnumerable<T>> UpdateAsync(IEnumerable<T> entities, CancellationToken cancellationToken);

        /// <summary>
        /// Attempts to delete the entity.
        /// </summary>
        /// <param name="entities">The Entities to delete.</param>
        Task DeleteAsync(IEnumerable<T> entities);

        /// <summary>
        /// Attempts to delete the entity.
        /// </summary>
        /// <param name="entities">The Entities to delete.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        Task DeleteAsync(IEnumerable<T> entities, CancellationToken cancellationToken);

        /// <summary>
        /// Checks if the collection is accessible by the current authentication
        /// </summary>
        Task<bool> IsAccessibleAsync();

        /// <summary>
        /// Checks if the collection is accessible by the current authentication
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>True or false.</returns>
        Task<bool> IsAccessibleAsync(CancellationToken cancellationToken);
    }
}
