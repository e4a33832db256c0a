/*
 * Builds artefact collection requests, with or without query options, and its indexer gives a
 * request builder for one artefact.
 */
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;

namespace RalreTia.Services.Resource.Core
{
    public interface IArtefactCollectionRequestBuilder
    {
        IArtefactCollectionRequest Request(QueryOptions options);

        IArtefactCollectionRequest Request();

        IArtefactRequestBuilder this[Artefact artefact]
        {
            get;
        }
    }
}
