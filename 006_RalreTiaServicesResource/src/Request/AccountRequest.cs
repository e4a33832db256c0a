using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountRequest.
    /// </summary>
    public class AccountRequest: QueryableEntityRequest<Account>, IAccountRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountRequest" /> class.
        /// </summary>
        /// <param name="identifier">The entity request identifier.</param>
        /// <param name="client">The Service client.</param> 
        /// <param name="options">Query options to apply to the request.</param>
        public AccountRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) {}
        
        /// <summary>
        ///     Add a list of fields by constructing an expression  e.g. `x =&gt; new { x.Id, x.Name }`
        /// </summary>
        /// <param name="selectExpression">Select expression containing EntityId and any other fields that should be uploaded. Max of 10 fields.</param>
        /// <returns>The next request.</returns>
        public new IAccountRequest Select(Expression<System.Func<Account, Account>> selectExpression)
        {
            // Casting back keeps the account interface for chaining; a base result not
            // implementing IAccountRequest becomes null.
            return base.Select(selectExpression) as IAccountRequest;
        }

        /// <summary>
        /// Add an array of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountRequest Select(params string[] fields)
        {
            // Individual field names collect into the params array before the base adds them.
            return base.Select(fields) as IAccountRequest;
        }

        /// <summary>
        /// Add a comma separated list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountRequest Select(string fields)
        {
            // With one string argument this overload wins, so a comma separated list is passed
            // through whole.
            return base.Select(fields) as IAccountRequest;
        }

        /// <summary>
        /// Add an iterable list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountRequest Select(IEnumerable<string> fields)
        {
            // Any sequence of field names is forwarded unchanged, and the result is recast for
            // fluent use.
            return base.Select(fields) as IAccountRequest;
        }
    }
}
