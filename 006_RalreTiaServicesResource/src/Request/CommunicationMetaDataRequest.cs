/*
 * Communication metadata request that only attaches ICommunicationMetaDataRequest to the generic
 * base.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    public class CommunicationMetaDataRequest : EntityMetaDataRequest<Communication>, ICommunicationMetaDataRequest
    {
        public CommunicationMetaDataRequest(IMetaDataClient client) : base(client)
        {
            
        }
    }
}
