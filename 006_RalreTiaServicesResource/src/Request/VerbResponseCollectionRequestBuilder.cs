/*
 * Creates request objects for the verb-response collection from one service client. The indexer
 * gives a builder for one verb response by identifier, Request gives a collection request with
 * query options, and MetaData gives a metadata request.
 */
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    public class VerbResponseCollectionRequestBuilder : Core.EntityCollectionRequestBuilder<IVerbResponseCollectionRequest, IVerbResponseMetaDataRequest>, IVerbResponseCollectionRequestBuilder
    {
        /// <summary>
        /// Re-types the base client as IServiceClient; the as cast yields null rather than throwing
        /// when the base client is another type.
        /// </summary>
        protected new IServiceClient Client
        {
            get
            {
                return base.Client as IServiceClient;
            }
        }

        public VerbResponseCollectionRequestBuilder(IServiceClient client) : base(client) { }

        public IVerbResponseRequestBuilder this[string identifier]
        {
			get
			{ 
                return new VerbResponseRequestBuilder(identifier, Client);
            }
        }

        /// <summary>
        /// Builds the request.
        /// </summary>
        /// <param name="options">The query options for this request.</param>
        /// <returns>The built request.</returns>
        public override IVerbResponseCollectionRequest Request(QueryOptions options)
        {
            // Each call constructs a new request from the options passed in.
            return new VerbResponseCollectionRequest(this.Client, options);
        }

        /// <summary>
        /// Builds the MetaDataRequest
        /// </summary>
        /// <returns>The built MetaDataRequest</returns>
        public override IVerbResponseMetaDataRequest MetaData()
        { 
            return new VerbResponseMetaDataRequest(this.Client); 
        } 
    }
}
