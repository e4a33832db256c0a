using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountRequestBuilder.
    /// </summary>
    public class AccountRequestBuilder : EntityRequestBuilder<IAccountRequest,IAccountArtefactRequestBuilder>, IAccountRequestBuilder
    {
        /// <summary>
        ///     Constructs a new <see cref="AccountRequestBuilder"/>.
        /// </summary>
        /// <param name="identifier">The identifier for the entity.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public AccountRequestBuilder(string identifier, IEntityClient client) : base(identifier, client){}

        /// <summary>
        /// The hard cast throws InvalidCastException when the client lacks IArtefactClient; a new
        /// builder is made on each access.
        /// </summary>
        public override IAccountArtefactRequestBuilder Artefacts =>
            new AccountArtefactRequestBuilder(Identifier, (IArtefactClient)Client);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IAccountRequest Request(QueryOptions options)
        {
            // Each request is tied to this builder's identifier with the options supplied per
            // call.
            return new AccountRequest(Identifier, Client, options);
        }
    }
}
