using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISettingRequestBuilder.
    /// </summary>
    public partial interface ISettingRequestBuilder
    {
        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ISettingRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ISettingRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the artefact of the entity.
        /// </summary>
        ISettingArtefactRequestBuilder Artefacts { get; }

    }
}
