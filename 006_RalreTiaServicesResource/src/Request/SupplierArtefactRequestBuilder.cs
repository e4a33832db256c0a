/*
 * Builds artefact requests for Supplier resources, passing the identifier and artefact client to
 * requests typed as Model.Supplier.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class SupplierArtefactRequestBuilder : BaseArtefactRequestBuilder, ISupplierArtefactRequestBuilder
    {
        public SupplierArtefactRequestBuilder(string identifer, IArtefactClient client) : base(identifer, client)
        {

        }

        /// <summary>
        /// Because it is declared with new, this indexer is chosen only when the reference has this
        /// class's type. Through a base reference, the base indexer runs instead.
        /// </summary>
        public new IArtefactRequestBuilder this[Artefact artefact] { get { return new ArtefactRequestBuilder<Model.Supplier>(Identifier, artefact, Client); } }

        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            return new Core.Request.ArtefactCollectionRequest<Model.Supplier>(Identifier, Client, options);
        }

        /// <summary>
        /// The parameterless interface Request is implemented explicitly and forwards to the base
        /// class's Request().
        /// </summary>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }
    }
}
