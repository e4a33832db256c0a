namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Builds the collection requests and the metadata request of one entity type.
    /// </summary>
    public abstract class EntityCollectionRequestBuilder<TRequest, TMetaDataRequest> : BaseRequestBuilder
        where TRequest : IBaseRequest
        where TMetaDataRequest : IBaseRequest
    {
        public EntityCollectionRequestBuilder(IEntityClient client) : base(client)
        {
        }

        public TRequest Request()
        {
            return Request(null);
        }

        public abstract TRequest Request(QueryOptions options);

        public abstract TMetaDataRequest MetaData();
    }
}
