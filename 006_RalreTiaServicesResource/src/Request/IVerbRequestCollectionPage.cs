using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IVerbRequestCollectionPage.
    /// </summary>
    public partial interface IVerbRequestCollectionPage : ICollectionPage<VerbRequest>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        IVerbRequestCollectionRequest NextPageRequest { get; }

    }
}
