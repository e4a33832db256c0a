using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model.MetaData;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The type SettingMetaDataRequest.
    /// </summary>
    public class SettingMetaDataRequest : EntityMetaDataRequest<Setting>, ISettingMetaDataRequest
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SettingMetaDataRequest"/> class.
        /// </summary>
        /// <param name="client">The <see cref="IMetaDataClient"/> for handling requests.</param>
        public SettingMetaDataRequest(IMetaDataClient client) : base(client)
        {
        }
    }
}
