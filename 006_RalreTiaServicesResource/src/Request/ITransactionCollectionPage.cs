using Newtonsoft.Json;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITransactionCollectionPage.
    /// </summary>
    public partial interface ITransactionCollectionPage : ICollectionPage<Transaction>
    {
        /// <summary>
        /// Gets the next page request.
        /// </summary>
        ITransactionCollectionRequest NextPageRequest { get; }

    }
}
