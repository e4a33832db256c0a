/*
 * Request for one artefact. Select and Expand take property expressions and each returns an
 * IArtefactRequest, so calls can be chained before GetAsync.
 */
using RalreTia.Services.Resource.Core.Model;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Core
{
    public interface IArtefactRequest
    {
        IArtefactRequest Select(Expression<System.Func<Artefact, object>> selectExpression);

        IArtefactRequest Expand(Expression<System.Func<Artefact, object>> expandExpression);

        Task<Artefact> GetAsync();

        Task<Artefact> GetAsync(CancellationToken cancellationToken);
    }
}
