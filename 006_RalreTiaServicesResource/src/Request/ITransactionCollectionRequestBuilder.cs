using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITransactionCollectionRequestBuilder.
    /// </summary>
    public partial interface ITransactionCollectionRequestBuilder
    {
        /// <summary>
        /// The Indexes the.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The request builder.</returns>
        ITransactionRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ITransactionCollectionRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ITransactionCollectionRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <returns>The metadata.</returns>
        ITransactionMetaDataRequest MetaData();
    }
}
