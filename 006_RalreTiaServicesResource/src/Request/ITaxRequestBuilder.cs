using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITaxRequestBuilder.
    /// </summary>
    public partial interface ITaxRequestBuilder
    {
        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ITaxRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ITaxRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the artefact of the entity.
        /// </summary>
        ITaxArtefactRequestBuilder Artefacts { get; }

    }
}
