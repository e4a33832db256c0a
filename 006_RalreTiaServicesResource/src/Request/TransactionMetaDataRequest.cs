using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type TransactionMetaDataRequest.
    /// </summary>
    public class TransactionMetaDataRequest : Core.EntityMetaDataRequest<Model.MetaData.Transaction>, ITransactionMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The client for this request.</param>
        public TransactionMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
