using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IVerbRequestRequestBuilder.
    /// </summary>
    public partial interface IVerbRequestRequestBuilder
    {
        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        IVerbRequestRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        IVerbRequestRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the artefact of the entity.
        /// </summary>
        IVerbRequestArtefactRequestBuilder Artefacts { get; }

    }
}
