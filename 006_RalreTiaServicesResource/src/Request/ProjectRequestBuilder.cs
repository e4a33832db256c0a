namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type ProjectRequestBuilder.
    /// </summary>
    public class ProjectRequestBuilder : EntityRequestBuilder<IProjectRequest, IProjectArtefactRequestBuilder>, IProjectRequestBuilder
    {
        #region Constructors

        /// <summary>
        /// Constructs a new EntityRequestBuilder.
        /// </summary>
        /// <param name="identifier">The id of the Project.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public ProjectRequestBuilder(string identifier, IEntityClient client)
            : base(identifier, client)
        {
        }

        #endregion

        /// <summary>
        /// Returns an <see cref="IProjectArtefactRequestBuilder"/> for Artefacts.
        /// </summary>
        public override IProjectArtefactRequestBuilder Artefacts => new ProjectArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);

        /// <summary>
        /// A method that returns a configurable IEntityRequest as an IProjectRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override IProjectRequest Request(QueryOptions options)
        {
            // A new request is made on every call, so options never carry over between requests.
            return new ProjectRequest(this.Identifier, this.Client, options);
        }
    }
}
