using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type VerbResponseMetaDataRequest.
    /// </summary>
    public class VerbResponseMetaDataRequest : Core.EntityMetaDataRequest<Model.MetaData.VerbResponse>, IVerbResponseMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerbResponseMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The client for this request.</param>
        public VerbResponseMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
