using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;


namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountMetaDataRequest.
    /// </summary>
    public class AccountMetaDataRequest: EntityMetaDataRequest<Account>, IAccountMetaDataRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountMetaDataRequest" /> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public AccountMetaDataRequest(IMetaDataClient client) : base(client) { }
    }
}
