using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type TransactionRequestBuilder.
    /// </summary>
    public class TransactionRequestBuilder : Core.EntityRequestBuilder<ITransactionRequest, ITransactionArtefactRequestBuilder>, ITransactionRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionRequestBuilder"/> class.
        /// </summary>
        /// <param name="client">The IBaseClient for the request.</param>
        /// <param name="identifier">The id of the object.</param>
        public TransactionRequestBuilder(IEntityClient client, string identifier) : base(identifier, client) { }

        /// <summary>
        /// The artifact of the transaction.
        /// </summary>        
        public override ITransactionArtefactRequestBuilder Artefacts
        {
            // A new builder each time, scoped to this entry's Identifier.
            get
            {
                // Direct cast: throws InvalidCastException when the client is not an
                // IArtefactClient, unlike the verb builders, which pass null.
                return new TransactionArtefactRequestBuilder(Identifier, (IArtefactClient)base.Client);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for the request.</param>
        /// <returns>The built request.</returns>
        public override ITransactionRequest Request(QueryOptions options)
        {
            // Uses the base Client with no cast, since the request only needs an IEntityClient.
            return new TransactionRequest(Identifier, Client, options);
        }
    }
}
