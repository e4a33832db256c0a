using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    ///     The type AccountGroupRequest.
    /// </summary>
    public class AccountGroupRequest: QueryableEntityRequest<AccountGroup>, IAccountGroupRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountGroupRequest" /> class.
        /// </summary>
        /// <param name="identifier">The entity request identifier.</param>
        /// <param name="client">The Service client.</param> 
        /// <param name="options">Query options to apply to the request.</param>
        public AccountGroupRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) {}
        
        /// <summary>
        ///     Add a list of fields by constructing an expression  e.g. `x =&gt; new { x.Id, x.Name }`
        /// </summary>
        /// <param name="selectExpression">Select expression containing EntityId and any other fields that should be uploaded. Max of 10 fields.</param>
        /// <returns>The next request.</returns>
        public new IAccountGroupRequest Select(Expression<System.Func<AccountGroup, AccountGroup>> selectExpression)
        {
            // The as-cast returns null rather than throwing if the base request does not implement
            // IAccountGroupRequest, so the chain would fail on the next call.
            return base.Select(selectExpression) as IAccountGroupRequest;
        }

        /// <summary>
        /// Add an array of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountGroupRequest Select(params string[] fields)
        {
            // A params array lets callers pass field names one by one; the result is recast to
            // keep account group typing.
            return base.Select(fields) as IAccountGroupRequest;
        }

        /// <summary>
        /// Add a comma separated list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountGroupRequest Select(string fields)
        {
            // One string argument binds here, not to the params overload, so the whole comma
            // separated list reaches the base as one value.
            return base.Select(fields) as IAccountGroupRequest;
        }

        /// <summary>
        /// Add an iterable list of fields.
        /// </summary>
        /// <param name="fields">Field names.</param>
        /// <returns>The next request.</returns>
        public new IAccountGroupRequest Select(IEnumerable<string> fields)
        {
            // Any enumerable of field names is forwarded as is; the cast preserves the account
            // group interface for further calls.
            return base.Select(fields) as IAccountGroupRequest;
        }
    }
}
