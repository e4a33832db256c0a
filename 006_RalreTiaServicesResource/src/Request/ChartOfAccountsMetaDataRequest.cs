/*
 * Metadata request for ChartOfAccounts that adds only the IChartOfAccountsMetaDataRequest
 * interface to the generic EntityMetaDataRequest base.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    public class ChartOfAccountsMetaDataRequest : EntityMetaDataRequest<ChartOfAccounts>, IChartOfAccountsMetaDataRequest
    {
        public ChartOfAccountsMetaDataRequest(IMetaDataClient client) : base(client)
        {
            
        }
    }
}
