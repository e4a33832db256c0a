using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type VerbResponseRequestBuilder.
    /// </summary>
    public class VerbResponseRequestBuilder : Core.EntityRequestBuilder<IVerbResponseRequest, IVerbResponseArtefactRequestBuilder>, IVerbResponseRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerbResponseRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The IBaseClient for the request.</param>
        /// <param name="identifier">The id of the object.</param>
        public VerbResponseRequestBuilder(string identifier, IEntityClient client) : base(identifier, client) { }

        /// <summary>
        /// The artifact of the verb response.
        /// </summary>        
        public override IVerbResponseArtefactRequestBuilder Artefacts
        {
            // A new builder each time, scoped to this entry's Identifier.
            get
            {
                // The "as" cast passes null to the artefact builder when the client is not an
                // IArtefactClient; no exception is raised here.
                return new VerbResponseArtefactRequestBuilder(Identifier, base.Client as IArtefactClient);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for the request.</param>
        /// <returns>The built request.</returns>
        public override IVerbResponseRequest Request(QueryOptions options)
        {
            // Uses the base Client with no cast, since the request only needs an IEntityClient.
            return new VerbResponseRequest(Identifier, Client, options);
        }
    }
}
