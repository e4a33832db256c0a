/*
 * Creates request objects for the verb-request collection from one service client. The indexer
 * gives a builder for a single verb request, Request gives a collection request with query
 * options, and MetaData gives a metadata request. Each call builds a new object.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core.Model;
    public class VerbRequestCollectionRequestBuilder : Core.EntityCollectionRequestBuilder<IVerbRequestCollectionRequest, IVerbRequestMetaDataRequest>, IVerbRequestCollectionRequestBuilder
    {
        /// <summary>
        /// Re-types the base client as IServiceClient with as, which yields null instead of
        /// throwing when the base client is another type.
        /// </summary>
        protected new IServiceClient Client
        {
            get
            {
                return base.Client as IServiceClient;
            }
        }

        public VerbRequestCollectionRequestBuilder(IServiceClient client) : base(client) { }

        public IVerbRequestRequestBuilder this[string identifier]
        {
			get
			{ 
                // This builder takes the identifier first and then the client.
                return new VerbRequestRequestBuilder(identifier, Client);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for this request.</param>
        /// <returns>The built request.</returns>
        public override IVerbRequestCollectionRequest Request(QueryOptions options)
        {
            return new VerbRequestCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the MetaDataRequest
        /// </summary>
        /// <returns>The built MetaDataRequest</returns>
        public override IVerbRequestMetaDataRequest MetaData()
        { 
            return new VerbRequestMetaDataRequest(this.Client); 
        } 
    }
}
