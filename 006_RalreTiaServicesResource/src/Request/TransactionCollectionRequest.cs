/*
 * Gives Transaction queries typed results on top of QueryableEntityCollectionRequest<Transaction>.
 * Each new method hides its base counterpart, calls it, and converts the result with as to
 * ITransactionCollectionRequest or ITransactionCollectionPage. That way chained calls such as
 * Filter(...).Take(10) keep the transaction-specific interface. CreatePage is the only override
 * and turns fetched transactions into a TransactionCollectionPage.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    public class TransactionCollectionRequest : QueryableEntityCollectionRequest<Transaction>
        , ITransactionCollectionRequest
    {
        /// <summary>
        /// Creates a new <see cref="TransactionCollectionRequest"/>.
        /// </summary>
        /// <param name="client">The <see cref="IEntityClient"/> for handling requests.</param>
        /// <param name="options">Query and header options for request.</param>
        public TransactionCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest Filter(Expression<System.Func<Transaction, bool>> filterExpression)
        {
            // The as conversion gives null instead of throwing when the base result does not
            // implement ITransactionCollectionRequest, so a null here means the chain has lost its
            // typed interface.
            return base.Filter(filterExpression) as ITransactionCollectionRequest;
        }

        /// <inheritdoc />
        public new async Task<ITransactionCollectionPage> GetAsync()
        {
            var q = await base.GetAsync();

            // The page is converted the same way, so a base page that is not an
            // ITransactionCollectionPage comes back as null.
            return q as ITransactionCollectionPage;
        }

        /// <inheritdoc />
        public new async Task<ITransactionCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var q = await base.GetAsync(cancellationToken);

            return q as ITransactionCollectionPage;
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest OrderBy(Expression<System.Func<Transaction, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            // Direction defaults to Ascending here, unlike the verb request and verb response
            // variants, so a one-argument call sorts ascending.
            return base.OrderBy(orderByExpression, direction) as ITransactionCollectionRequest;
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest Select(Expression<System.Func<Transaction, Transaction>> selectExpression)
        {
            return base.Select(selectExpression) as ITransactionCollectionRequest;
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ITransactionCollectionRequest;
        }

        /// <summary>
        /// The name-based Select overloads (array, sequence, single string) each pass straight to
        /// the matching base overload; splitting or joining the names is left to the base.
        /// </summary>
        public new ITransactionCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ITransactionCollectionRequest;
        }

        public new ITransactionCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ITransactionCollectionRequest;
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ITransactionCollectionRequest;
        }

        /// <inheritdoc />
        public new ITransactionCollectionRequest Take(int value)
        {
            return base.Take(value) as ITransactionCollectionRequest;
        }

        /// <summary>
        /// ToList materialises the results once, so the page holds a fixed list; empty results give
        /// an empty page.
        /// </summary>
        protected override ICollectionPage<Transaction> CreatePage(IEnumerable<Transaction> results)
        {
            return new TransactionCollectionPage(results.ToList());
        }
    }
}
