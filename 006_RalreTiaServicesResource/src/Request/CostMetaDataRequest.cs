/*
 * Metadata request for the Cost entity; all behaviour comes from the generic base, and this type
 * only binds the entity.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    public class CostMetaDataRequest : EntityMetaDataRequest<Cost>, ICostMetaDataRequest
    {
        public CostMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }
    }
}
