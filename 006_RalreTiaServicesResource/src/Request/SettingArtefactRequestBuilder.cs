/*
 * Builds artefact requests for Setting resources, passing the identifier and artefact client to
 * requests typed as Core.Model.Setting.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Request;

namespace RalreTia.Services.Resource.Request
{
    public class SettingArtefactRequestBuilder : BaseArtefactRequestBuilder, ISettingArtefactRequestBuilder
    {
        public SettingArtefactRequestBuilder(string identifer, IArtefactClient client) : base(identifer, client)
        {

        }

        /// <summary>
        /// The new modifier hides the base indexer, so the Setting-typed builder comes back only
        /// when the reference has this class's type. A base-typed reference gets the base indexer
        /// instead.
        /// </summary>
        public new IArtefactRequestBuilder this[Artefact artefact] { get { return new ArtefactRequestBuilder<Core.Model.Setting>(Identifier, artefact, Client); } }

        public override IArtefactCollectionRequest Request(QueryOptions options)
        {
            return new Core.Request.ArtefactCollectionRequest<Core.Model.Setting>(Identifier, Client, options);
        }

        /// <summary>
        /// The parameterless interface Request is implemented explicitly and forwards to the base
        /// Request().
        /// </summary>
        IArtefactCollectionRequest IArtefactCollectionRequestBuilder.Request()
        {
            return base.Request();
        }
    }
}
