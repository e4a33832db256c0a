/*
 * Abstract base for the builders of a single entity: it keeps the identifier and the entity
 * client, and subclasses create the request and the artefact builder.
 */
namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Builds the requests for one entity, named by its identifier, and for its artefacts.
    /// </summary>
    public abstract class EntityRequestBuilder<TRequest, TArtefactBuilder> : BaseRequestBuilder, IEntityRequestBuilder<TRequest, TArtefactBuilder>
        where TRequest : IBaseRequest
        where TArtefactBuilder : IArtefactCollectionRequestBuilder
    {
        public EntityRequestBuilder(string identifier, IEntityClient client) : base(client)
        {
            // The identifier is stored as given, with no null or empty check.
            Identifier = identifier;
        }

        protected string Identifier { get; private set; }

        protected new IEntityClient Client => base.Client as IEntityClient;

        public TRequest Request()
        {
            // Passes null options, and the subclass's Request decides what no options means.
            return Request(null);
        }

        public abstract TRequest Request(QueryOptions options);

        public abstract TArtefactBuilder Artefacts { get; }
    }
}
