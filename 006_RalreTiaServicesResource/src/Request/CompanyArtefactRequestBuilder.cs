/*
 * Ties the generic artefact request builder to Company. The indexer creates an
 * ArtefactRequestBuilder<Company> for one Artefact, and Request(options) creates an
 * ArtefactCollectionRequest<Company>, each using this builder's Identifier and Client.
 */
namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    public class CompanyArtefactRequestBuilder : BaseArtefactRequestBuilder, ICompanyArtefactRequestBuilder
    {
        public CompanyArtefactRequestBuilder(string identifer, IArtefactClient client) : base(identifer, client)
        {
        }

        public new IArtefactRequestBuilder this[Core.Model.Artefact artefact] => new ArtefactRequestBuilder<Company>(Identifier, artefact, Client);

        public override IArtefactCollectionRequest Request(Core.QueryOptions options)
        {
            return new ArtefactCollectionRequest<Company>(Identifier, Client, options);
        }

        /// <summary>
        /// Only callable via IArtefactCollectionRequestBuilder; delegates to the base parameterless
        /// Request.
        /// </summary>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }
    }
}
