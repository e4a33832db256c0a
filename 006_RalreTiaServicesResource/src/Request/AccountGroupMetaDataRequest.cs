using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;


namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountGroupMetaDataRequest.
    /// </summary>
    public class AccountGroupMetaDataRequest: EntityMetaDataRequest<AccountGroup>, IAccountGroupMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountGroupMetaDataRequest" /> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public AccountGroupMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
