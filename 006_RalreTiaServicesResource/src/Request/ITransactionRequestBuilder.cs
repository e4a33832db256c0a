using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITransactionRequestBuilder.
    /// </summary>
    public partial interface ITransactionRequestBuilder
    {
        /// <summary>
        /// The request.
        /// </summary>
        /// <returns>The request.</returns>
        ITransactionRequest Request();

        /// <summary>
        /// The request with options.
        /// </summary>
        /// <param name="options">The request options.</param>
        /// <returns>The request with options.</returns>
        ITransactionRequest Request(QueryOptions options);
        
        /// <summary>
        /// Gets the artefact of the entity.
        /// </summary>
        ITransactionArtefactRequestBuilder Artefacts { get; }

    }
}
