/*
 * Entity client whose Provider returns an artefact provider.
 */
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core
{
    public interface IArtefactClient : IEntityClient
    {
        IArtefactProvider Provider { get; }
    }
}
