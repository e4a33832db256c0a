using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SupplierMetaDataRequest.
    /// </summary>
    public class SupplierMetaDataRequest : EntityMetaDataRequest<Supplier>, ISupplierMetaDataRequest
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SupplierMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public SupplierMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }
    }
}
