/*
 * Hands out customer requests from one service client: a collection query, a metadata request, or
 * a builder for one customer chosen by id.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
	public class CustomerCollectionRequestBuilder : EntityCollectionRequestBuilder<ICustomerCollectionRequest, ICustomerMetaDataRequest>, ICustomerCollectionRequestBuilder
	{
		protected IServiceClient Client
		{
			get
			{
				// This is null if the base client is not an IServiceClient, and the requests
				// created below then receive null.
				return base.Client as IServiceClient;
			}
		}

		public CustomerCollectionRequestBuilder(IServiceClient client) : base(client)
		{
		}

		public ICustomerRequestBuilder this[string id]
		{
			get
			{
				return new CustomerRequestBuilder(id, this.Client);
			}
		}

		public override ICustomerCollectionRequest Request(QueryOptions options)
		{
			return new CustomerCollectionRequest(this.Client, options);
		}

		public override ICustomerMetaDataRequest MetaData()
		{
			return new CustomerMetaDataRequest(this.Client);
		}
	}
}
