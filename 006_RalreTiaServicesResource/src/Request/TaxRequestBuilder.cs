using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type TaxRequestBuilder.
    /// </summary>
    public class TaxRequestBuilder : EntityRequestBuilder<ITaxRequest, ITaxArtefactRequestBuilder>, ITaxRequestBuilder
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TaxRequestBuilder"/> class.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public TaxRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {

        }

        /// <summary>
        /// Gets the <see cref="ITaxArtefactRequestBuilder"/>.
        /// </summary>
        public override ITaxArtefactRequestBuilder Artefacts
        {
            // A direct cast throws InvalidCastException if the client is not an IArtefactClient,
            // unlike the "as" casts used elsewhere.
            get { return new TaxArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client); }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options"> Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ITaxRequest Request(QueryOptions options)
        {
            // Each call builds a new request with the builder's identifier and the caller's
            // options.
            return new TaxRequest(this.Identifier, this.Client, options);
        }

    }
}
