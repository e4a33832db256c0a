using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type CustomerArtefactRequestBuilder.
    /// </summary>
    public partial class CustomerArtefactRequestBuilder : BaseArtefactRequestBuilder, ICustomerArtefactRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerArtefactRequestBuilder"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="client">The client.</param>
        public CustomerArtefactRequestBuilder(string identifier, IArtefactClient client) 
            : base(identifier, client)
        {
        }

        /// <summary>
        /// Gets an <see cref="IArtefactRequestBuilder"/> for the specified identifier.
        /// </summary>
        public IArtefactRequestBuilder this[Artefact artefact]
        {
            // A new builder is created on every access, so results are never shared between
            // indexer calls.
            get
            {
                // The artefact is forwarded unchanged, null included, and the entity type is fixed
                // to Customer.
                return new ArtefactRequestBuilder<Customer>(Identifier, artefact, Client);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <returns>The request.</returns>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            // Explicit implementation: callers need an IArtefactCollectionRequestBuilder reference
            // to reach it.
            return base.Request();
        }

        /// <summary>
        /// Builds the request with the specified query options.
        /// </summary>
        /// <param name="options">The query options.</param>
        /// <returns>The request.</returns>
        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            // Ties the collection request to Customer; the options pass through as given.
            return new ArtefactCollectionRequest<Customer>(Identifier, Client, options);
        }
    }
}
