using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// Single verb response; the Select overloads return the verb response interface, and DELETE is
    /// overridden.
    /// </summary>
    public class VerbResponseRequest : QueryableEntityRequest<Model.VerbResponse>, IVerbResponseRequest
    {
        public VerbResponseRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) { }

        /// <summary>
        /// The "as" cast gives null if the base returns an object that is not an
        /// IVerbResponseRequest.
        /// </summary>
        public new IVerbResponseRequest Select(Expression<System.Func<Model.VerbResponse, Model.VerbResponse>> selectExpression)
        {
            return base.Select(selectExpression) as IVerbResponseRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public new IVerbResponseRequest Select(params string[] field)
        {
            // Same as the other overloads: a null result means the base returned another request
            // type.
            return base.Select(field) as IVerbResponseRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new IVerbResponseRequest Select(string fields)
        {
            // The field string goes to the base unchanged; any splitting or validation is done
            // there.
            return base.Select(fields) as IVerbResponseRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new IVerbResponseRequest Select(System.Collections.Generic.IEnumerable<string> fields)
        {
            // The sequence goes to the base unchanged; an empty sequence is handled however the
            // base handles it.
            return base.Select(fields) as IVerbResponseRequest;
        }

		/// <summary>
		/// Issues the DELETE request.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token for the request.</param>
		/// <returns>The task to await.</returns>
        public override async Task DeleteAsync(CancellationToken cancellationToken)
        {
			// The entry is addressed only by Identifier and QueryOptions, with null as the third
			// argument. The type argument resolves to Model.VerbResponse through the using
			// directive. Cancellation is passed on to the provider.
			await this.Client.Provider.DeleteAsync<VerbResponse>(
                Client.AuthenticationProvider,
                null,
				this.Identifier,
                this.QueryOptions,
				cancellationToken);
        }
    }
}
