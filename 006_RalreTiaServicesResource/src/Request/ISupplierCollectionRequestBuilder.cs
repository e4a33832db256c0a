using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISupplierCollectionRequestBuilder.
    /// </summary>
    public partial interface ISupplierCollectionRequestBuilder
    {
        /// <summary>
        /// The Indexes the.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The request builder.</returns>
        ISupplierRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ISupplierCollectionRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <returns>The metadata.</returns>
        ISupplierMetaDataRequest MetaData();
    }
}
