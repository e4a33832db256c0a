using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type VerbRequestRequestBuilder.
    /// </summary>
    public class VerbRequestRequestBuilder : Core.EntityRequestBuilder<IVerbRequestRequest, IVerbRequestArtefactRequestBuilder>, IVerbRequestRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerbRequestRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The IBaseClient for the request.</param>
        /// <param name="identifier">The id of the object.</param>
        public VerbRequestRequestBuilder(string identifier, IEntityClient client) : base(identifier, client) { }

        /// <summary>
        /// The artifact of the verb request.
        /// </summary>        
        public override IVerbRequestArtefactRequestBuilder Artefacts
        {
            // A new builder each time, scoped to this entry's Identifier.
            get
            {
                // The "as" cast passes null to the artefact builder when the client is not an
                // IArtefactClient; no exception is raised here.
                return new VerbRequestArtefactRequestBuilder(Identifier, base.Client as IArtefactClient);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for the request.</param>
        /// <returns>The built request.</returns>
        public override IVerbRequestRequest Request(QueryOptions options)
        {
            // Uses the base Client with no cast, since the request only needs an IEntityClient.
            return new VerbRequestRequest(Identifier, Client, options);
        }
    }
}
