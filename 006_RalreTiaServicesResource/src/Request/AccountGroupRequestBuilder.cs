using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type accountGroupRequestBuilder.
    /// </summary>
    public class AccountGroupRequestBuilder : EntityRequestBuilder<IAccountGroupRequest,IAccountGroupRequestArtefactBuilder>, IAccountGroupRequestBuilder
    {
        /// <summary>
        ///     Constructs a new <see cref="AccountGroupRequestBuilder"/>.
        /// </summary>
        /// <param name="identifier">The identifier for the entity.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public AccountGroupRequestBuilder(string identifier, IEntityClient client) : base(identifier, client){}

        /// <summary>
        /// A new artefact builder is created on every access; the direct cast throws
        /// InvalidCastException if the client is not also an IArtefactClient.
        /// </summary>
        public override IAccountGroupRequestArtefactBuilder Artefacts =>
            new AccountGroupRequestArtefactBuilder(Identifier, (IArtefactClient)Client);

        /// <summary>
        ///     Builds the request.
        /// </summary>
        /// <returns>The built request.</returns>
        public override IAccountGroupRequest Request(QueryOptions options)
        {
            // The builder's identifier is bound into each request, so one builder always targets
            // the same account group.
            return new AccountGroupRequest(Identifier, Client, options);
        }
    }
}
