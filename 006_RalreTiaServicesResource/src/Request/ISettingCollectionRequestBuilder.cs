using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISettingCollectionRequestBuilder.
    /// </summary>
    public partial interface ISettingCollectionRequestBuilder
    {
        /// <summary>
        /// The Indexes the.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The request builder.</returns>
        ISettingRequestBuilder this[string identifier] { get; }

        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ISettingCollectionRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ISettingCollectionRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <returns>The metadata.</returns>
        ISettingMetaDataRequest MetaData();
    }
}
