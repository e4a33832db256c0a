/*
 * Describes a request over Artefact collections: Filter, Select, Expand, Top and OrderBy each
 * return the request type so calls can be chained, and GetAsync or AddAsync then run it, with or
 * without a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core.Request
{
    public interface IArtefactCollectionRequest
    {
        IArtefactCollectionRequest Filter(Expression<Func<Artefact, bool>> filterExpression);

        IArtefactCollectionRequest Select(Expression<Func<Artefact, object>> selectExpression);
        
        IArtefactCollectionRequest Expand(Expression<Func<Artefact, object>> expandExpression);

        IArtefactCollectionRequest Top(int value);

        /// <summary>
        /// Unlike the other shaping methods, this takes a plain string rather than an expression,
        /// so the accepted format is up to the implementation.
        /// </summary>
        IArtefactCollectionRequest OrderBy(string value);

        Task<IEnumerable<Artefact>> GetAsync();

        Task<IEnumerable<Artefact>> GetAsync(CancellationToken cancellationToken);

        Task AddAsync(Artefact artefact);

        Task AddAsync(Artefact artefact, CancellationToken cancellationToken);
    }
}
