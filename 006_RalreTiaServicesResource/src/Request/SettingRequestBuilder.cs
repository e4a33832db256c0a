using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SettingRequestBuilder.
    /// </summary>
    public class SettingRequestBuilder : EntityRequestBuilder<ISettingRequest, ISettingArtefactRequestBuilder>, ISettingRequestBuilder
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SettingRequestBuilder"/> class.
        /// </summary>
        /// <param name="identifier"> Identifier for the request.</param>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        public SettingRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {

        }

        /// <summary>
        /// Gets the <see cref="ISettingArtefactRequestBuilder"/>.
        /// </summary>
        public override ISettingArtefactRequestBuilder Artefacts
        {
            // A direct cast throws InvalidCastException if the client is not an IArtefactClient,
            // unlike the "as" casts used elsewhere.
            get { return new SettingArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client); }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options"> Define pagination, query and sorting options.</param>
        /// <returns>The request.</returns>
        public override ISettingRequest Request(QueryOptions options)
        {
            // Each call builds a new request with the builder's identifier and the caller's
            // options.
            return new SettingRequest(this.Identifier, this.Client, options);
        }

    }
}
