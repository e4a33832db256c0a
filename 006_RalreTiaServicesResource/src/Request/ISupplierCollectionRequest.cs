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
    /// The interface ISupplierCollectionRequest.
    /// </summary>
    public partial interface ISupplierCollectionRequest : IQueryableEntityCollectionRequest<Supplier>
    {
        /// <summary>
        /// The Select expression.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest Select(Expression<System.Func<Supplier, Supplier>> selectExpression);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="field">The String to use as the lookup.</param>
        /// <returns>The request.</returns>
		ISupplierCollectionRequest Select(params string[] field);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The enumerable used to find items in the collection.</param>
        /// <returns>The request.</returns>
		ISupplierCollectionRequest Select(IEnumerable<string> fields);
        
        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The fields to select.</param>
        /// <returns>The request.</returns>
		ISupplierCollectionRequest Select(string fields);

        /// <summary>
        /// The Take expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest Take(int value);

        /// <summary>
        /// The Filter expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest Filter(Expression<System.Func<Supplier, bool>> filterExpression);

        /// <summary>
        /// The Skip expression.
        /// </summary>
        /// <param name="value">A integer value.</param>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest Skip(int value);

        /// <summary>
        /// The OrderBy expression.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The request.</returns>
        ISupplierCollectionRequest OrderBy(Expression<System.Func<Supplier, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending);

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <returns>A task of ISupplierCollectionPage.</returns>
        Task<ISupplierCollectionPage> GetAsync();

        /// <summary>
        /// The Get async executor.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task of ISupplierCollectionPage.</returns>
        Task<ISupplierCollectionPage> GetAsync(CancellationToken cancellationToken);
    }
}
