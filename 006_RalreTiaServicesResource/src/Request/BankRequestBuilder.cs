using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type BankRequestBuilder.
    /// </summary>
    public class BankRequestBuilder : EntityRequestBuilder<IBankRequest, IBankArtefactRequestBuilder>, IBankRequestBuilder
    {
        /// <summary>
        ///     Constructs a new <see cref="BankRequestBuilder"/>.
        /// </summary>
        /// <param name="identifier">The identifier for the entity.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public BankRequestBuilder(string identifier, IEntityClient client) : base(identifier, client) { }

        /// <summary>
        /// Unlike the account builders, this uses as, so a client without IArtefactClient gives the
        /// artefact builder a null client instead of throwing here.
        /// </summary>
        public override IBankArtefactRequestBuilder Artefacts =>
            new BankArtefactRequestBuilder(Identifier, Client as IArtefactClient);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IBankRequest Request(QueryOptions options)
        {
            // The request reuses this builder's identifier, so it always targets the same bank.
            return new BankRequest(Identifier, Client, options);
        }
    }
}
