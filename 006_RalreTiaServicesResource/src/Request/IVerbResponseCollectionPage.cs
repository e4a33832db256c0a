using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IVerbResponseCollectionPage.
    /// </summary>
    public partial interface IVerbResponseCollectionPage : ICollectionPage<VerbResponse>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        IVerbResponseCollectionRequest NextPageRequest { get; }

    }
}
