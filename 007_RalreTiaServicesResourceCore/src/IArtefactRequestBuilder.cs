/*
 * Creates a single-artefact request, optionally with query options.
 */
namespace RalreTia.Services.Resource.Core
{
    public interface IArtefactRequestBuilder
    {
        IArtefactRequest Request();

        IArtefactRequest Request(QueryOptions options);
    }
}
