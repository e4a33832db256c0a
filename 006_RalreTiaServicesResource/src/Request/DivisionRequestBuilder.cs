namespace RalreTia.Services.Resource.Request
{
    #region Using Directives

    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    #endregion

    /// <summary>
    /// The type DivisionRequestBuilder.
    /// </summary>
    public class DivisionRequestBuilder : EntityRequestBuilder<IDivisionRequest, IDivisionArtefactRequestBuilder>, IDivisionRequestBuilder
    {
        #region Constructors

        /// <summary>
        /// Constructs a new EntityRequestBuilder.
        /// </summary>
        /// <param name="identifier">The id of the Division.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public DivisionRequestBuilder(string identifier, IEntityClient client)
            : base(identifier, client)
        {
        }

        #endregion

        /// <summary>
        /// Returns an <see cref="IDivisionArtefactRequestBuilder"/> for Artefacts.
        /// </summary>
        public override IDivisionArtefactRequestBuilder Artefacts => new DivisionArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);

        /// <summary>
        /// A method that returns a configurable IEntityRequest as an IDivisionRequest.
        /// </summary>
        /// <param name="options">The list of query and header options for the request.</param>
        public override IDivisionRequest Request(QueryOptions options)
        {
            // Each call builds a new request from the builder's identifier and client, so options
            // given to one request never carry over into another.
            return new DivisionRequest(this.Identifier, this.Client, options);
        }
    }
}
