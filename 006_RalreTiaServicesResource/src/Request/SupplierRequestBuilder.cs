using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SupplierRequestBuilder.
    /// </summary>
    public class SupplierRequestBuilder : EntityRequestBuilder<ISupplierRequest, ISupplierArtefactRequestBuilder>, ISupplierRequestBuilder
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SupplierRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="identifier"> Identifier for the request.</param>
        public SupplierRequestBuilder(IEntityClient client, string identifier) : base(identifier, client)
        {
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options"> Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ISupplierRequest Request(QueryOptions options)
        {
            // Each call builds a new request with the builder's identifier and the caller's
            // options.
            return new SupplierRequest(this.Identifier, this.Client, options);
        }

        /// <summary>
        /// Gets the <see cref="ISupplierArtefactRequestBuilder"/>.
        /// </summary>
        public override ISupplierArtefactRequestBuilder Artefacts
        {
            get
            {
                // An "as" cast is used here, so a client that is not an IArtefactClient is passed
                // on as null rather than throwing at this point.
                return new SupplierArtefactRequestBuilder(this.Identifier, this.Client as IArtefactClient);
            }
        }
    }
}
