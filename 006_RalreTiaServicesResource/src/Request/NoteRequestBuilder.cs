namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type NoteRequestBuilder.
    /// </summary>
    public class NoteRequestBuilder : EntityRequestBuilder<INoteRequest, INoteArtefactRequestBuilder>, INoteRequestBuilder
    {
        #region Constructors

        /// <summary>
        /// Constructs a new EntityRequestBuilder.
        /// </summary>
        /// <param name="identifier">The id of the Note.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public NoteRequestBuilder(string identifier, IEntityClient client)
            : base(identifier, client)
        {
        }

        #endregion

        /// <summary>
        /// Returns an <see cref="INoteArtefactRequestBuilder"/> for Artefacts.
        /// </summary>
        public override INoteArtefactRequestBuilder Artefacts => new NoteArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);

        /// <summary>
        /// A method that returns a configurable IEntityRequest as an INoteRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override INoteRequest Request(QueryOptions options)
        {
            // A new request is made on every call, so options from one request are never shared
            // with the next.
            return new NoteRequest(this.Identifier, this.Client, options);
        }
    }
}
