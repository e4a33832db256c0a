using RalreTia.Components;
using RalreTia.Services.Storage.Blob;
using RalreTia.Services.Storage.Blob.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalreTia.Services.Storage.Table
{
    /// <summary>
    /// Table storage service interface
    /// </summary>
    public interface ITableStorageService : IService
    {
        /// <summary>
        /// Adds a listing of entities to a table
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> AddAsync<T>(TableIdentifier identifier, params T[] data)
            where T : BaseEntity, new();
        /// <summary>
        /// Adds a listing of entities to a table
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> AddAsync<T>(TableIdentifier identifier, IEnumerable<T> data)
            where T : BaseEntity, new();

        /// <summary>
        /// Adds a new empty table to table storage
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        Task<bool> AddTableAsync(TableIdentifier identifier);

        /// <summary>
        /// Gets a listing of entities from a table via id
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<T> GetAsync<T>(TableIdentifier identifier, string id)
            where T : BaseEntity, new();

        /// <summary>
        /// Queries a table storage table and returns the listing of items returned by the query
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> QueryAsync<T>(TableIdentifier identifier, Query query)
            where T : BaseEntity, new();
        /// <summary>
        /// Queries a table storage table and returns the listing of items returned by the query
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        Task QueryAsync<T>(TableIdentifier identifier, Query query, Action<IEnumerable<T>> pageCallback)
            where T : BaseEntity, new();

        /// <summary>
        /// Removes entities from a table
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        Task RemoveAsync(TableIdentifier identifier, params string[] ids);
        /// <summary>
        /// Removes entities from a table
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        Task RemoveAsync(TableIdentifier identifier, IEnumerable<string> ids);

        /// <summary>
        /// Removes a table from table storage
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        Task<bool> RemoveTableAsync(TableIdentifier identifier);

        /// <summary>
        /// Updates entities in a table (update will fail if there is not an existing table name + row key)
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> UpdateAsync<T>(TableIdentifier identifier, params T[] data)
            where T : BaseEntity, new();
        /// <summary>
        /// Updates entities in a table (update will fail if there is not an existing table name + row key)
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> UpdateAsync<T>(TableIdentifier identifier, IEnumerable<T> data)
            where T : BaseEntity, new();

        /// <summary>
        /// Upserts entities in a table (update if there is an existing table name + row key, create if not)
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> UpsertAsync<T>(TableIdentifier identifier, params T[] data)
            where T : BaseEntity, new();
        /// <summary>
        /// Upserts entities in a table (update if there is an existing table name + row key, create if not)
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> UpsertAsync<T>(TableIdentifier identifier, IEnumerable<T> data)
            where T : BaseEntity, new();
    }
}
