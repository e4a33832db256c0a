using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core.Model;
    /// <summary>
    /// Single verb request; the Select overloads return the verb request interface, and DELETE is
    /// overridden.
    /// </summary>
    public class VerbRequestRequest : QueryableEntityRequest<Core.Model.VerbRequest>, IVerbRequestRequest
    {
        public VerbRequestRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) { }

        /// <summary>
        /// The "as" cast gives null if the base returns an object that is not an
        /// IVerbRequestRequest.
        /// </summary>
        public new IVerbRequestRequest Select(Expression<System.Func<Core.Model.VerbRequest, Core.Model.VerbRequest>> selectExpression)
        {
            return base.Select(selectExpression) as IVerbRequestRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public new IVerbRequestRequest Select(params string[] field)
        {
            // Same as the other overloads: a null result means the base returned another request
            // type.
            return base.Select(field) as IVerbRequestRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new IVerbRequestRequest Select(string fields)
        {
            // The field string goes to the base unchanged; any splitting or validation is done
            // there.
            return base.Select(fields) as IVerbRequestRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new IVerbRequestRequest Select(System.Collections.Generic.IEnumerable<string> fields)
        {
            // The sequence goes to the base unchanged; an empty sequence is handled however the
            // base handles it.
            return base.Select(fields) as IVerbRequestRequest;
        }

		/// <summary>
		/// Issues the DELETE request.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token for the request.</param>
		/// <returns>The task to await.</returns>
        public override async Task DeleteAsync(CancellationToken cancellationToken)
        {
			// The type argument is Core.Model.VerbRequest because of the inner using. The entry is
			// addressed only by Identifier and QueryOptions, with null passed as the third
			// argument. Cancellation is passed on to the provider.
			await this.Client.Provider.DeleteAsync<VerbRequest>(
                Client.AuthenticationProvider,
                null,
				this.Identifier,
                this.QueryOptions,
				cancellationToken);
        }
    }
}
