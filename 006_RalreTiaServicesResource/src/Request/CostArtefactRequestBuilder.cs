using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type CostArtefactRequestBuilder.
    /// </summary>
    public partial class CostArtefactRequestBuilder : BaseArtefactRequestBuilder, ICostArtefactRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CostArtefactRequestBuilder"/> class.
        /// </summary>
        /// <param name="identifer">The identifier.</param>
        /// <param name="client">The client.</param>
        public CostArtefactRequestBuilder(string identifer, IArtefactClient client) 
            : base(identifer, client)
        {
        }

        /// <summary>
        /// Gets an <see cref="IArtefactRequestBuilder"/> for the specified identifier.
        /// </summary>
        public IArtefactRequestBuilder this[Artefact artefact]
        {
            // Each access builds a new builder; nothing is cached between calls.
            get
            {
                // The artefact is handed on as given, null included, with the entity type fixed to
                // Cost.
                return new ArtefactRequestBuilder<Cost>(Identifier, artefact, Client);
            }
        }
        
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The request.</returns>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            // Explicit implementation, so it is reachable only through an
            // IArtefactCollectionRequestBuilder reference.
            return base.Request();
        }

        /// <summary>
        /// Builds the request with the specified query options.
        /// </summary>
        /// <param name="options">The query options.</param>
        /// <returns>The request.</returns>
        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            // Binds the collection request to Cost; the options are passed on unchanged.
            return new ArtefactCollectionRequest<Cost>(Identifier, Client, options);
        }
    }
}
