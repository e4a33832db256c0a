/*
 * Builder bound to one cost identifier that produces a query request with given options or an
 * artefact builder for that cost, passing the identifier and client through unchanged.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class CostRequestBuilder : EntityRequestBuilder<ICostRequest, ICostArtefactRequestBuilder>, ICostRequestBuilder
    {
        public CostRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {
        }

        public override ICostArtefactRequestBuilder Artefacts
        {
            get
            {
                // The cast throws if the client does not implement IArtefactClient.
                return new CostArtefactRequestBuilder(this.Identifier, (IArtefactClient)this.Client);
            }
        }

        public override ICostRequest Request(QueryOptions options)
        {
            return new CostRequest(this.Identifier, this.Client, options);
        }
    }
}
