/*
 * Company metadata request; it only adds ICompanyMetaDataRequest to the generic base.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    public class CompanyMetaDataRequest : EntityMetaDataRequest<Company>, ICompanyMetaDataRequest
    {
        public CompanyMetaDataRequest(IMetaDataClient client) : base(client)
        {
            
        }
    }
}
