namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Model;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type Chart Of Accounts Artefact Request Builder.
    /// </summary>
    public class ChartOfAccountsArtefactRequestBuilder : BaseArtefactRequestBuilder, IChartOfAccountsArtefactRequestBuilder, IArtefactCollectionRequestBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartOfAccountsArtefactRequestBuilder" /> class.
        /// </summary>
        /// <param name="identifer">The resource identifier.</param>
        /// <param name="client">The client.</param>
        public ChartOfAccountsArtefactRequestBuilder(string identifer, IArtefactClient client)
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
        public IArtefactRequestBuilder this[Artefact artefact] => new ArtefactRequestBuilder<ChartOfAccounts>(this.Identifier, artefact, this.Client);

        /// <inheritdoc />
        public override IArtefactCollectionRequest Request(QueryOptions options) => new ArtefactCollectionRequest<ChartOfAccounts>(this.Identifier, this.Client, options);

        /// <inheritdoc />
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request() => base.Request();
    }
}
