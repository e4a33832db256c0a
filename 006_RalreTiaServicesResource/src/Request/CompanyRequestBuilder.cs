/*
 * Builds the entity request and the artefacts builder for one Company, both from the stored
 * identifier and client.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class CompanyRequestBuilder : EntityRequestBuilder<ICompanyRequest, ICompanyArtefactRequestBuilder>, ICompanyRequestBuilder
    {
        public CompanyRequestBuilder(string identifier, IEntityClient client) : base(identifier, client)
        {
        }

        /// <summary>
        /// Throws InvalidCastException when the client does not implement IArtefactClient.
        /// </summary>
        public override ICompanyArtefactRequestBuilder Artefacts => new CompanyArtefactRequestBuilder(Identifier, (IArtefactClient)Client);

        public override ICompanyRequest Request(QueryOptions options)
        {
            return new CompanyRequest(Identifier, Client, options);
        }
    }
}
