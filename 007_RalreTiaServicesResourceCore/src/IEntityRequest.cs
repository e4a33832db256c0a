using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Operations on a single entity.
    /// </summary>
    public interface IEntityRequest<T> : IBaseRequest where T : ModelBase, new()
    {
        /// <summary>
        /// Attempts to delete the entity.
        /// </summary>
        Task DeleteAsync();

        /// <summary>
        /// Attempts to delete the entity.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        Task DeleteAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Gets the details of the entity.
        /// </summary>
        /// <returns>The details of the item.</returns>
        Task<T> GetAsync();

        /// <summary>
        /// Gets the details of the entity.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The details of the Item</returns>
        Task<T> GetAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Attempts to update the entity and returns the updated entity.
        /// </summary>
        /// <param name="entityToUpdate">The entity to update.</param>
        /// <returns>The updated entity.</returns>
        Task<T> UpdateAsync(T entityToUpdate);

        /// <summary>
        /// Attempts to update the entity and returns the updated entity.
        /// </summary>
        /// <param name="entityToUpdate">The entity to update.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> for the request.</param>
        /// <returns>The updated entity.</returns>
        Task<T> UpdateAsync(T entityToUpdate, CancellationToken cancellationToken);
    }
}
