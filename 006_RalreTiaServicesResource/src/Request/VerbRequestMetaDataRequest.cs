using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type VerbRequestMetaDataRequest.
    /// </summary>
    public class VerbRequestMetaDataRequest : Core.EntityMetaDataRequest<Model.MetaData.VerbRequest>, IVerbRequestMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerbRequestMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The client for this request.</param>
        public VerbRequestMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
