/*
 * Metadata request for Customer that only fixes the entity type; the base supplies all behaviour.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
	public class CustomerMetaDataRequest : EntityMetaDataRequest<Customer>, ICustomerMetaDataRequest
	{
		public CustomerMetaDataRequest(IMetaDataClient client) : base(client)
		{
		}
	}
}
