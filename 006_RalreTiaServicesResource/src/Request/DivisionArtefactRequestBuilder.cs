using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type DivisionArtefactRequestBuilder.
    /// </summary>
    public partial class DivisionArtefactRequestBuilder : BaseArtefactRequestBuilder, IDivisionArtefactRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DivisionArtefactRequestBuilder"/> class.
        /// </summary>
        /// <param name="identifer">The identifier.</param>
        /// <param name="client">The client.</param>
        public DivisionArtefactRequestBuilder(string identifer, IArtefactClient client) 
            : base(identifer, client)
        {
        }

        /// <summary>
        /// Gets an <see cref="IArtefactRequestBuilder"/> for the specified identifier.
        /// </summary>
        public IArtefactRequestBuilder this[Artefact artefact]
        {
            // Every access returns a fresh builder; none is kept.
            get
            {
                // The artefact goes through unchanged, null included, with the entity type fixed
                // to Division.
                return new ArtefactRequestBuilder<Division>(Identifier, artefact, Client);
            }
        }
        
        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The request.</returns>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            // Explicit implementation, only callable through an IArtefactCollectionRequestBuilder
            // reference.
            return base.Request();
        }

        /// <summary>
        /// Builds the request with the specified query options.
        /// </summary>
        /// <param name="options">The query options.</param>
        /// <returns>The request.</returns>
        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            // Binds the collection request to Division and hands the options on unchanged.
            return new ArtefactCollectionRequest<Division>(Identifier, Client, options);
        }
    }
}
