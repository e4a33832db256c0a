using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type BankRequest.
    /// </summary>
    public class BankRequest: QueryableEntityRequest<Bank>, IBankRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BankRequest" /> class.
        /// </summary>
        /// <param name="identifier">The entity identifier.</param>
        /// <param name="client">The Service client.</param> 
        /// <param name="options">Query options to apply to the request.</param>
        public BankRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) {}
        
        /// <summary>
        ///     Add a list of fields by constructing an expression  e.g. `x =&gt; new { x.Id, x.Name }`
        /// </summary>
        /// <param name="selectExpression">Select expression containing EntityId and any other fields that should be uploaded. Max of 10 fields.</param>
        /// <returns>The next request.</returns>
        public new IBankRequest Select(Expression<System.Func<Bank, Bank>> selectExpression)
        {
            // The as-cast yields null instead of throwing when the base result is not an
            // IBankRequest.
            return base.Select(selectExpression) as IBankRequest;
        }

        /// <summary>
        /// Add an array of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IBankRequest Select(params string[] fields)
        {
            // Field names passed separately arrive as one array; the result is recast for
            // chaining.
            return base.Select(fields) as IBankRequest;
        }

        /// <summary>
        /// Add a comma separated list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IBankRequest Select(string fields)
        {
            // A single string binds here, so a comma separated list reaches the base intact.
            return base.Select(fields) as IBankRequest;
        }

        /// <summary>
        /// Add an iterable list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IBankRequest Select(IEnumerable<string> fields)
        {
            // Enumerable field names are passed straight through and the bank interface is
            // restored.
            return base.Select(fields) as IBankRequest;
        }
    }
}
