namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Model;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type Account Group Request Artefact Builder.
    /// </summary>
    public class AccountGroupRequestArtefactBuilder : BaseArtefactRequestBuilder, IAccountGroupRequestArtefactBuilder, IArtefactCollectionRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountGroupRequestArtefactBuilder" /> class.
        /// </summary>
        /// <param name="identifer">The resource identifier.</param>
        /// <param name="client">The client.</param>
        public AccountGroupRequestArtefactBuilder(string identifer, IArtefactClient client)
            : base(identifer, client)
        {
        }

        /// <summary>
        /// Gets the <see cref="IArtefactRequestBuilder" /> with the specified name.
        /// </summary>
        /// <param name="artefact">The artefact name.</param>
        /// <returns>
        /// The <see cref="IArtefactRequestBuilder" />.
        /// </returns>
        public IArtefactRequestBuilder this[Artefact artefact] => new ArtefactRequestBuilder<AccountGroup>(this.Identifier, artefact, this.Client);

        /// <inheritdoc />
        public override IArtefactCollectionRequest Request(QueryOptions options) => new ArtefactCollectionRequest<AccountGroup>(this.Identifier, this.Client, options);

        /// <inheritdoc />
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request() => base.Request();
    }
}
