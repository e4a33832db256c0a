using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type TaxMetaDataRequest.
    /// </summary>
    public class TaxMetaDataRequest : EntityMetaDataRequest<Tax>, ITaxMetaDataRequest
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="TaxMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public TaxMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }
    }
}
