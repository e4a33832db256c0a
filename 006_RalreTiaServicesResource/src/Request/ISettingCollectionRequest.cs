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
    /// The interface ISettingCollectionRequest.
    /// </summary>
    public partial interface ISettingCollectionRequest : IQueryableEntityCollectionRequest<Setting>
    {
        /// <summary>
        /// The Filter expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The request.</returns>
        ISettingCollectionRequest Filter(Expression<System.Func<Setting, bool>> filterExpression);

        /// <summary>
        /// The OrderBy expression.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The request.</returns>
        ISettingCollectionRequest OrderBy(Expression<System.Func<Setting, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending);

        /// <summary>
        /// The Skip expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ISettingCollectionRequest Skip(int value);

        /// <summary>
        /// The Take expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ISettingCollectionRequest Take(int value);

        /// <summary>
        /// The Select expression.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request.</returns>
        ISettingCollectionRequest Select(Expression<System.Func<Setting, Setting>> selectExpression);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="field">The String to use as the lookup.</param>
        /// <returns>The request.</returns>
		ISettingCollectionRequest Select(params string[] field);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The enumerable used to find items in the collection.</param>
        /// <returns>The request.</returns>
		ISettingCollectionRequest Select(IEnumerable<string> fields);
        
        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The fields to select.</param>
        /// <returns>The request.</returns>
		ISettingCollectionRequest Select(string fields);

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <returns>A task of ISettingCollectionPage.</returns>
        Task<ISettingCollectionPage> GetAsync();

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task of ISettingCollectionPage.</returns>
        Task<ISettingCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
