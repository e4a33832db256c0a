using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISettingCollectionPage.
    /// </summary>
    public partial interface ISettingCollectionPage : ICollectionPage<Setting>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        ISettingCollectionRequest NextPageRequest { get; }

    }
}
