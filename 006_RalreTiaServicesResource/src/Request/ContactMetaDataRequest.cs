/*
 * Metadata request for Contact that adds nothing to the generic base and only fixes the entity
 * type and interface.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    public class ContactMetaDataRequest : EntityMetaDataRequest<Contact>, IContactMetaDataRequest
    {
        public ContactMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }
    }
}
