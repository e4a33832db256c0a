/*
 * Builds verb request artefact requests on top of BaseArtefactRequestBuilder. The identifier and
 * client given to the constructor are kept by the base and reused by the indexer and by Request.
 * These create a per-artefact builder or a collection request typed to VerbRequest.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The request builder for verb request artefacts.
    /// </summary>
    public class VerbRequestArtefactRequestBuilder : BaseArtefactRequestBuilder, IVerbRequestArtefactRequestBuilder
    {

        public VerbRequestArtefactRequestBuilder(string identifer
            , IArtefactClient client)
            : base(identifer, client)
        {
        }

        public IArtefactRequestBuilder this[Artefact artefact]
        {
            get
            {
                // A new builder is made on every get; nothing is cached between reads.
                return new ArtefactRequestBuilder<VerbRequest>(this.Identifier, artefact, this.Client);
            }
        }

        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            return new ArtefactCollectionRequest<VerbRequest>(this.Identifier, this.Client, options);
        }

        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            // Callers holding IArtefactCollectionRequestBuilder reach the parameterless Request
            // inherited from the base class here.
            return this.Request();
        }
    }


}
