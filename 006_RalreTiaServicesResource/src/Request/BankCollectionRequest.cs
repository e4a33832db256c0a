namespace RalreTia.Services.Resource.Request
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Model;

    /// <summary>
    /// The type Bank Collection Request.
    /// </summary>
    public class BankCollectionRequest : QueryableEntityCollectionRequest<Bank>, IBankCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BankCollectionRequest" /> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="options">The options.</param>
        public BankCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Filter(Expression<System.Func<Bank, bool>> filterExpression)
        {
            // If the base result is not an IBankCollectionRequest, the as cast gives null and
            // fluent chaining breaks on the following call.
            return base.Filter(filterExpression) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the order by.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest OrderBy(Expression<System.Func<Bank, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            // A lambda such as b => b.Id with a value-type member is boxed to object, so the base
            // sees a Convert node around the member access.
            return base.OrderBy(orderByExpression, direction) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Select(Expression<System.Func<Bank, Bank>> selectExpression)
        {
            return base.Select(selectExpression) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="field">The fields.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Select(params string[] field)
        {
            // One string alone resolves to Select(string) in its normal form. This overload takes
            // two or more strings or an explicit string array.
            return base.Select(field) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Select(IEnumerable<string> fields)
        {
            // A string[] argument never reaches this overload, because the params overload matches
            // it exactly.
            return base.Select(fields) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the skip.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Skip(int value)
        {
            return base.Skip(value) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the take.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IBankCollectionRequest"/>.</returns>
        public IBankCollectionRequest Take(int value)
        {
            // The count is passed through unvalidated, so zero or negative numbers go to the base
            // as they are.
            return base.Take(value) as IBankCollectionRequest;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The <see cref="IBankCollectionPage"/>.</returns>
        public new async Task<IBankCollectionPage> GetAsync()
        {
            // Hidden with new, so the typed page is only returned when the call is made through
            // this class or IBankCollectionRequest.
            var page = await base.GetAsync();
            // Null when the page from the base is not an IBankCollectionPage.
            return page as IBankCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The <see cref="IBankCollectionPage"/>.</returns>
        public new async Task<IBankCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var page = await base.GetAsync(cancellationToken);
            return page as IBankCollectionPage;
        }

        /// <summary>
        /// Creates new Bank Collection Page.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <returns>The <see cref="ICollectionPage{Bank}"/>.</returns>
        protected override ICollectionPage<Bank> CreatePage(IEnumerable<Bank> results)
        {
            // The sequence is enumerated once into a list held by the page. A null argument throws
            // ArgumentNullException from ToList.
            return new BankCollectionPage(results.ToList());
        }
    }
}
