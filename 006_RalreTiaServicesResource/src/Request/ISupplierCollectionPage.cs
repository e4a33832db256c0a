using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISupplierCollectionPage.
    /// </summary>
    public partial interface ISupplierCollectionPage : ICollectionPage<Supplier>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        ISupplierCollectionRequest NextPageRequest { get; }

    }
}
