using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;


namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type BankMetaDataRequest.
    /// </summary>
    public class BankMetaDataRequest: EntityMetaDataRequest<Bank>, IBankMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BankMetaDataRequest" /> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public BankMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
