/*
 * Builder for one customer identifier that creates its query request or its artefact builder;
 * unlike the contact and cost builders, its constructor takes an IServiceClient.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
	public class CustomerRequestBuilder : EntityRequestBuilder<ICustomerRequest, ICustomerArtefactRequestBuilder>, ICustomerRequestBuilder
	{
		public CustomerRequestBuilder(string identifier, IServiceClient client) : base(identifier, client)
		{
		}

		public override ICustomerRequest Request(QueryOptions options)
		{
			return new CustomerRequest(this.Identifier, this.Client, options);
		}

		public override ICustomerArtefactRequestBuilder Artefacts
		{
			get
			{
				// Uses "as", so a client that is not an IArtefactClient yields a builder given
				// null rather than an exception here.
				return new CustomerArtefactRequestBuilder(this.Identifier, this.Client as IArtefactClient);
			}
		}
	}
}
