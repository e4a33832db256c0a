using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITaxCollectionPage.
    /// </summary>
    public partial interface ITaxCollectionPage : ICollectionPage<Tax>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        ITaxCollectionRequest NextPageRequest { get; }

    }
}
