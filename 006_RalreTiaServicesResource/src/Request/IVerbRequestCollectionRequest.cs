using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Core.Model;
using System.Threading;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface IVerbRequestCollectionRequest.
    /// </summary>
    public partial interface IVerbRequestCollectionRequest : IQueryableEntityCollectionRequest<VerbRequest>
    {
        /// <summary>
        /// The Filter expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The request.</returns>
        IVerbRequestCollectionRequest Filter(Expression<System.Func<VerbRequest, bool>> filterExpression);

        /// <summary>
        /// The OrderBy expression.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The request.</returns>
        IVerbRequestCollectionRequest OrderBy(Expression<System.Func<VerbRequest, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending);

        /// <summary>
        /// The Skip expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        IVerbRequestCollectionRequest Skip(int value);

        /// <summary>
        /// The Take expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        IVerbRequestCollectionRequest Take(int value);

        /// <summary>
        /// The Select expression.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request.</returns>
        IVerbRequestCollectionRequest Select(Expression<System.Func<VerbRequest, VerbRequest>> selectExpression);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="field">The String to use as the lookup.</param>
        /// <returns>The request.</returns>
		IVerbRequestCollectionRequest Select(params string[] field);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The enumerable used to find items in the collection.</param>
        /// <returns>The request.</returns>
		IVerbRequestCollectionRequest Select(IEnumerable<string> fields);
        
        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The fields to select.</param>
        /// <returns>The request.</returns>
		IVerbRequestCollectionRequest Select(string fields);

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <returns>A task of IVerbRequestCollectionPage.</returns>
        Task<IVerbRequestCollectionPage> GetAsync();

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task of IVerbRequestCollectionPage.</returns>
        Task<IVerbRequestCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
