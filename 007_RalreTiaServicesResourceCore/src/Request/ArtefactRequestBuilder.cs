using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Core.Request
{
    /// <summary>
    /// Builds requests for one artefact of the entity named by the identifier. T is the entity's
    /// model type.
    /// </summary>
    public class ArtefactRequestBuilder<T> : BaseRequestBuilder, IArtefactRequestBuilder where T : ModelBase, new()
    {
        public ArtefactRequestBuilder(string identifier, Artefact artefact, IArtefactClient client) : base(client)
        {
            Identifier = identifier;
            Artefact = artefact;
        }

        protected string Identifier { get; private set; }

        protected Artefact Artefact { get; private set; }

        protected new IArtefactClient Client => base.Client as IArtefactClient;

        public IArtefactRequest Request()
        {
            return Request(null);
        }

        public IArtefactRequest Request(QueryOptions options)
        {
            return new ArtefactRequest<T>(Identifier, Artefact, Client, options);
        }
    }
}
