/*
 * Wraps the shared queryable collection request for ChartOfAccounts entities so that each
 * query-building call returns the typed IChartOfAccountsCollectionRequest and each fetch returns
 * an IChartOfAccountsCollectionPage. Every method forwards to the base class and converts its
 * result with an as cast, so callers can chain Filter, OrderBy, Select, Skip and Take without
 * casting themselves. CreatePage supplies the concrete page type for fetched results.
 */
namespace RalreTia.Services.Resource.Request
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Request;
    using RalreTia.Services.Resource.Model;

    public class ChartOfAccountsCollectionRequest : QueryableEntityCollectionRequest<ChartOfAccounts>,IChartOfAccountsCollectionRequest
    {
        public ChartOfAccountsCollectionRequest(
            IEntityClient client, QueryOptions options) : base(client, options)
        {

        }

        /// <summary>
        /// Declared new rather than override, so a caller holding a
        /// QueryableEntityCollectionRequest&lt;ChartOfAccounts&gt; reference gets the base Filter
        /// and its base return type. The as cast yields null instead of throwing when the base
        /// result does not implement IChartOfAccountsCollectionRequest.
        /// </summary>
        public new IChartOfAccountsCollectionRequest Filter(Expression<Func<ChartOfAccounts, bool>> filterExpression)
        {
            return base.Filter(filterExpression) as IChartOfAccountsCollectionRequest;
        }

        public new async Task<IChartOfAccountsCollectionPage> GetAsync()
        {
            var results = await base.GetAsync();
            // If the awaited page does not implement IChartOfAccountsCollectionPage, this returns
            // null rather than throwing.
            return results as IChartOfAccountsCollectionPage;
        }

        public new async Task<IChartOfAccountsCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var results = await base.GetAsync(cancellationToken);
            // Same null-on-mismatch cast as the overload without a token.
            return results as IChartOfAccountsCollectionPage;
        }

        public new IChartOfAccountsCollectionRequest OrderBy(Expression<Func<ChartOfAccounts, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as IChartOfAccountsCollectionRequest;
        }

        public new IChartOfAccountsCollectionRequest Select(Expression<Func<ChartOfAccounts, ChartOfAccounts>> selectExpression)
        {
            return base.Select(selectExpression) as IChartOfAccountsCollectionRequest;
        }
        
        /// <summary>
        /// Each string-based Select overload only forwards to the base overload of the same shape,
        /// so any parsing of the field names happens there.
        /// </summary>
        public new IChartOfAccountsCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as IChartOfAccountsCollectionRequest;
        }
        
        public new IChartOfAccountsCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as IChartOfAccountsCollectionRequest;
        }
        
        public new IChartOfAccountsCollectionRequest Select(string fields)
        {
            return base.Select(fields) as IChartOfAccountsCollectionRequest;
        }

        public new IChartOfAccountsCollectionRequest Skip(int value)
        {
            return base.Skip(value) as IChartOfAccountsCollectionRequest;
        }

        public new IChartOfAccountsCollectionRequest Take(int value)
        {
            return base.Take(value) as IChartOfAccountsCollectionRequest;
        }

        // Implementation Detail
        protected override ICollectionPage<ChartOfAccounts> CreatePage(IEnumerable<ChartOfAccounts> results)
        {
            // ToList materializes the results once, so a lazily evaluated sequence is enumerated
            // here and the page holds a fixed list.
            return new ChartOfAccountsCollectionPage(results.ToList());
        }
    }
}
