/*
 * Builds the request and the artefacts builder for one Communication, each from the stored
 * identifier and client.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class CommunicationRequestBuilder : EntityRequestBuilder<ICommunicationRequest, ICommunicationArtefactRequestBuilder>, ICommunicationRequestBuilder
    {
        public CommunicationRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {
        }

        /// <summary>
        /// Direct cast, so a client that is not an IArtefactClient throws InvalidCastException
        /// here.
        /// </summary>
        public override ICommunicationArtefactRequestBuilder Artefacts => new CommunicationArtefactRequestBuilder(Identifier, (IArtefactClient)Client);

        public override ICommunicationRequest Request(QueryOptions options)
        {
            return new CommunicationRequest(Identifier, Client, options);
        }
    }
}
