/*
 * Entry point for contact requests: from one service client it creates a collection request with
 * query options, a metadata request, or, by identifier, a builder for one contact, making a new
 * object on each call and passing the same client along.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class ContactCollectionRequestBuilder : EntityCollectionRequestBuilder<IContactCollectionRequest, IContactMetaDataRequest>, IContactCollectionRequestBuilder
    {
        protected IServiceClient Client
        {
            get
            {
                // Uses "as", so this is null rather than an exception if the base holds a client
                // that is not an IServiceClient.
                return base.Client as IServiceClient;
            }
        }

        public ContactCollectionRequestBuilder(IServiceClient client) : base(client)
        {
        }

        public IContactRequestBuilder this[string identifer]
        {
            get
            {
                return new ContactRequestBuilder(identifer, this.Client);
            }
        }

        public override IContactCollectionRequest Request(QueryOptions options)
        {
            return new ContactCollectionRequest(this.Client, options);
        }

        public override IContactMetaDataRequest MetaData()
        {
            return new ContactMetaDataRequest(this.Client);
        }
    }
}
