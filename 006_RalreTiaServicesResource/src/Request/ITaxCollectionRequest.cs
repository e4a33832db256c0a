using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using System.Threading;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ITaxCollectionRequest.
    /// </summary>
    public partial interface ITaxCollectionRequest : IQueryableEntityCollectionRequest<Tax>
    {
        /// <summary>
        /// The Filter expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The request.</returns>
        ITaxCollectionRequest Filter(Expression<System.Func<Tax, bool>> filterExpression);

        /// <summary>
        /// The OrderBy expression.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The request.</returns>
        ITaxCollectionRequest OrderBy(Expression<System.Func<Tax, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending);

        /// <summary>
        /// The Skip expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ITaxCollectionRequest Skip(int value);

        /// <summary>
        /// The Take expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ITaxCollectionRequest Take(int value);

        /// <summary>
        /// The Select expression.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request.</returns>
        ITaxCollectionRequest Select(Expression<System.Func<Tax, Tax>> selectExpression);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="field">The String to use as the lookup.</param>
        /// <returns>The request.</returns>
		ITaxCollectionRequest Select(params string[] field);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The enumerable used to find items in the collection.</param>
        /// <returns>The request.</returns>
		ITaxCollectionRequest Select(IEnumerable<string> fields);
        
        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The fields to select.</param>
        /// <returns>The request.</returns>
		ITaxCollectionRequest Select(string fields);

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <returns>A task of ITaxCollectionPage.</returns>
        Task<ITaxCollectionPage> GetAsync();

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task of ITaxCollectionPage.</returns>
        Task<ITaxCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
