/*
 * Builder that produces a request of type T, with or without query options, plus an artefact
 * collection builder of type U.
 */
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core
{
    public interface IEntityRequestBuilder<T, U>
        where T : IBaseRequest
        where U : IArtefactCollectionRequestBuilder
    {
        T Request();

        T Request(QueryOptions options);

        U Artefacts
        {
            get;
        }
    }
}
