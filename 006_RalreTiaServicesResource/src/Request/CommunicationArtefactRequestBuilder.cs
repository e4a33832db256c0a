/*
 * Binds the generic artefact request builder to Communication. Indexing by an Artefact yields an
 * ArtefactRequestBuilder<Communication>, and Request(options) yields an
 * ArtefactCollectionRequest<Communication>, both carrying this builder's Identifier and Client.
 */
namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    public class CommunicationArtefactRequestBuilder : BaseArtefactRequestBuilder, ICommunicationArtefactRequestBuilder
    {
        public CommunicationArtefactRequestBuilder(string identifer, IArtefactClient client) : base(identifer, client)
        {
        }

        public new IArtefactRequestBuilder this[Core.Model.Artefact artefact] => new ArtefactRequestBuilder<Communication>(Identifier, artefact, Client);

        public override IArtefactCollectionRequest Request(Core.QueryOptions options)
        {
            return new ArtefactCollectionRequest<Communication>(Identifier, Client, options);
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IArtefactCollectionRequestBuilder
        /// reference, that forwards to the base class's parameterless Request.
        /// </summary>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }
    }
}
