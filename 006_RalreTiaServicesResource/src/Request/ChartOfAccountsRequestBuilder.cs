/*
 * Builds requests for a single chart-of-accounts entity named by a string identifier. The same
 * identifier and client feed both the entity request and its artefacts builder.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class ChartOfAccountsRequestBuilder : EntityRequestBuilder<IChartOfAccountsRequest, IChartOfAccountsArtefactRequestBuilder>, IChartOfAccountsRequestBuilder
    {
        public ChartOfAccountsRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {
        }

        /// <summary>
        /// Hard cast: throws InvalidCastException when the client does not also implement
        /// IArtefactClient.
        /// </summary>
        public override IChartOfAccountsArtefactRequestBuilder Artefacts => new ChartOfAccountsArtefactRequestBuilder(Identifier, (IArtefactClient)Client);

        public override IChartOfAccountsRequest Request(QueryOptions options)
        {
            return new ChartOfAccountsRequest(Identifier, Client, options);
        }
    }
}
