using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq.Expressions;
using RalreTia.Services.Resource.Model;
using RalreTia.Services.Resource.Core.Annotations;
using RalreTia.Services.Resource.Core;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// The interface ISupplierRequest.
    /// </summary>
    public partial interface ISupplierRequest : IQueryableEntityRequest<Supplier>
    {
        /// <summary>
        /// The Select expression.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The request.</returns>
        ISupplierRequest Select(Expression<System.Func<Supplier, Supplier>> selectExpression);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="field">The String to use as the lookup.</param>
        /// <returns>The request.</returns>
		ISupplierRequest Select(params string[] field);

        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The enumerable used to find items in the collection.</param>
        /// <returns>The request.</returns>
		ISupplierRequest Select(IEnumerable<string> fields);
        
        /// <summary>
        /// Uses the select clause to restrict the properties returned on the extracted entity.
        /// </summary>
        /// <param name="fields">The fields to select.</param>
        /// <returns>The request.</returns>
		ISupplierRequest Select(string fields);
    }
}
