/*
 * Base for builders that create collection requests for one identifier; the parameterless Request
 * passes null options to the subclass's Request(QueryOptions).
 */
namespace RalreTia.Services.Resource.Core.Request
{
    public abstract class BaseArtefactRequestBuilder : BaseRequestBuilder
    {
        protected string Identifier { get; set; }
        protected new IArtefactClient Client => base.Client as IArtefactClient;

        public BaseArtefactRequestBuilder(string identifer, IArtefactClient client) : base(client)
        {
            Identifier = identifer;
        }

        public IArtefactCollectionRequest Request()
        {
            return Request(null);
        }

        public abstract IArtefactCollectionRequest Request(QueryOptions options);
    }
}
