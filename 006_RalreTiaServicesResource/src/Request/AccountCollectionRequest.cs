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
    /// The type Account Collection Request.
    /// </summary>
    public class AccountCollectionRequest : QueryableEntityCollectionRequest<Account>, IAccountCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountCollectionRequest" /> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="options">The options.</param>
        public AccountCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Filter(Expression<System.Func<Account, bool>> filterExpression)
        {
            // Returns null rather than throwing when the base result is not an
            // IAccountCollectionRequest, and the next chained call would then throw.
            return base.Filter(filterExpression) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the order by.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest OrderBy(Expression<System.Func<Account, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            // Value-type keys arrive boxed inside a Convert node because the lambda's return type
            // is object. Omitting direction sorts ascending.
            return base.OrderBy(orderByExpression, direction) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Select(Expression<System.Func<Account, Account>> selectExpression)
        {
            return base.Select(selectExpression) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="field">The fields.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Select(params string[] field)
        {
            // Select("code") picks the Select(string) overload, while Select("code", "name") or a
            // string array lands here.
            return base.Select(field) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Select(IEnumerable<string> fields)
        {
            // Any IEnumerable<string> other than string[] binds here, and a string[] goes to the
            // params overload.
            return base.Select(fields) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the skip.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Skip(int value)
        {
            return base.Skip(value) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the take.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IAccountCollectionRequest"/>.</returns>
        public IAccountCollectionRequest Take(int value)
        {
            // The value is forwarded unchecked, so zero or negative counts reach the base as
            // given.
            return base.Take(value) as IAccountCollectionRequest;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The <see cref="IAccountCollectionPage"/>.</returns>
        public new async Task<IAccountCollectionPage> GetAsync()
        {
            var page = await base.GetAsync();
            return page as IAccountCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The <see cref="IAccountCollectionPage"/>.</returns>
        public new async Task<IAccountCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            // Because this method hides the base one with new, callers typed as the base class
            // reach the base overload and get an untyped page.
            var page = await base.GetAsync(cancellationToken);
            // A page that does not implement IAccountCollectionPage becomes null here rather than
            // raising an exception.
            return page as IAccountCollectionPage;
        }

        /// <summary>
        /// Creates new Account Collection Page.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <returns>The <see cref="ICollectionPage{Account}"/>.</returns>
        protected override ICollectionPage<Account> CreatePage(IEnumerable<Account> results)
        {
            // Materialises results once into a list for the page. Null results throw
            // ArgumentNullException from ToList, and an empty sequence yields an empty page.
            return new AccountCollectionPage(results.ToList());
        }
    }
}
