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
    /// The type Account Group Collection Request.
    /// </summary>
    public class AccountGroupCollectionRequest : QueryableEntityCollectionRequest<AccountGroup>, IAccountGroupCollectionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountGroupCollectionRequest" /> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="options">The options.</param>
        public AccountGroupCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Filter(Expression<System.Func<AccountGroup, bool>> filterExpression)
        {
            // The as cast yields null rather than throwing if the base result does not implement
            // IAccountGroupCollectionRequest, so the next chained call would then fail with a
            // NullReferenceException.
            return base.Filter(filterExpression) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the order by.
        /// </summary>
        /// <param name="orderByExpression">The order by expression.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest OrderBy(Expression<System.Func<AccountGroup, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            // Because the key lambda returns object, a value-type member reaches the base wrapped
            // in a Convert node. Direction defaults to ascending when omitted.
            return base.OrderBy(orderByExpression, direction) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="selectExpression">The select expression.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Select(Expression<System.Func<AccountGroup, AccountGroup>> selectExpression)
        {
            return base.Select(selectExpression) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="field">The fields.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Select(params string[] field)
        {
            // A single string argument binds to Select(string) instead, because C# prefers the
            // normal form over the expanded params form. Two or more strings, or a string array,
            // come here.
            return base.Select(field) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Select(IEnumerable<string> fields)
        {
            // A List<string> binds here, but a string[] binds to the params overload because its
            // identity conversion is the better match.
            return base.Select(fields) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the select.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the skip.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Skip(int value)
        {
            // No range check is made here, so negative or zero values reach the base unchanged.
            return base.Skip(value) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the take.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The <see cref="IAccountGroupCollectionRequest"/>.</returns>
        public IAccountGroupCollectionRequest Take(int value)
        {
            return base.Take(value) as IAccountGroupCollectionRequest;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <returns>The <see cref="IAccountGroupCollectionPage"/>.</returns>
        public new async Task<IAccountGroupCollectionPage> GetAsync()
        {
            // The new modifier hides the base GetAsync. A caller holding this request as its base
            // type gets the untyped page instead.
            var page = await base.GetAsync();
            // Null when the page built by the base does not implement IAccountGroupCollectionPage.
            return page as IAccountGroupCollectionPage;
        }

        /// <summary>
        /// Gets the collection page.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The <see cref="IAccountGroupCollectionPage"/>.</returns>
        public new async Task<IAccountGroupCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var page = await base.GetAsync(cancellationToken);
            return page as IAccountGroupCollectionPage;
        }

        /// <summary>
        /// Creates new Account Group Collection Page.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <returns>The <see cref="ICollectionPage{AccountGroup}"/>.</returns>
        protected override ICollectionPage<AccountGroup> CreatePage(IEnumerable<AccountGroup> results)
        {
            // ToList enumerates results once, so the page holds a fixed list. An empty sequence
            // gives an empty page, and null results throw ArgumentNullException.
            return new AccountGroupCollectionPage(results.ToList());
        }
    }
}
