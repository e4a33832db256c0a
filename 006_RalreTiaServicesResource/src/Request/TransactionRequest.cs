using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    /// <summary>
    /// Single-transaction request; every Select overload returns the transaction interface so calls
    /// can be chained.
    /// </summary>
    public class TransactionRequest : QueryableEntityRequest<Model.Transaction>, ITransactionRequest
    {
        public TransactionRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options) { }

        /// <summary>
        /// The "as" cast gives null if the base returns an object that is not an
        /// ITransactionRequest.
        /// </summary>
        public new ITransactionRequest Select(Expression<System.Func<Model.Transaction, Model.Transaction>> selectExpression)
        {
            return base.Select(selectExpression) as ITransactionRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public new ITransactionRequest Select(params string[] field)
        {
            // Same as the other overloads: a null result means the base returned another request
            // type.
            return base.Select(field) as ITransactionRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new ITransactionRequest Select(string fields)
        {
            // The field string goes to the base unchanged; any splitting or validation is done
            // there.
            return base.Select(fields) as ITransactionRequest;
        }

		/// <summary>
        /// Select method for odata. Allows specifying the fields that should be in the result.
        /// Wraps select of the QuerableEntityRequest.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public new ITransactionRequest Select(System.Collections.Generic.IEnumerable<string> fields)
        {
            // The sequence goes to the base unchanged; an empty sequence is handled however the
            // base handles it.
            return base.Select(fields) as ITransactionRequest;
        }
    }
}
