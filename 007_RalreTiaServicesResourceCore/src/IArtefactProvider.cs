/*
 * Disposable back end for artefacts, generic over a ModelBase type T. It adds one artefact to an
 * entity, fetches one by entity id and file path, or lists all of an entity's artefacts. Each call
 * takes the authentication provider, query options and a cancellation token explicitly.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface IArtefactProvider : IDisposable
    {
        Task AddAsync<T>(IAuthenticationProvider auth, Artefact artefact, string entityId, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task<Artefact> GetAsync<T>(IAuthenticationProvider auth, string entityId, string filepath, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();

        Task<IEnumerable<Artefact>> GetAllAsync<T>(IAuthenticationProvider auth, string entityId, QueryOptions queryOptions, CancellationToken cancellationToken) where T : ModelBase, new();
    }
}
