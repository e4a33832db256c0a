/*
 * Gives Communication entities a typed view of the shared queryable collection request. Each query
 * option is applied by the base class, and the returned object is recast to
 * ICommunicationCollectionRequest so chained calls keep the Communication-specific interface.
 * Fetches await the base GetAsync and recast the page to ICommunicationCollectionPage, while
 * CreatePage wraps fetched results in a CommunicationCollectionPage.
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

    public class CommunicationCollectionRequest : QueryableEntityCollectionRequest<Communication>,ICommunicationCollectionRequest
    {
        public CommunicationCollectionRequest(
            IEntityClient client, QueryOptions options) : base(client, options)
        {

        }

        /// <summary>
        /// Hides the base Filter with new. A call made through a base-typed reference binds to the
        /// base method instead. The as cast gives null, not an exception, if the base result lacks
        /// ICommunicationCollectionRequest.
        /// </summary>
        public new ICommunicationCollectionRequest Filter(Expression<Func<Communication, bool>> filterExpression)
        {
            return base.Filter(filterExpression) as ICommunicationCollectionRequest;
        }

        public new async Task<ICommunicationCollectionPage> GetAsync()
        {
            var results = await base.GetAsync();
            // A page that is not an ICommunicationCollectionPage comes back as null.
            return results as ICommunicationCollectionPage;
        }

        public new async Task<ICommunicationCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var results = await base.GetAsync(cancellationToken);
            // The cancellation token is handed to the base fetch unchanged; the result is recast
            // as in the overload above.
            return results as ICommunicationCollectionPage;
        }

        public new ICommunicationCollectionRequest OrderBy(Expression<Func<Communication, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as ICommunicationCollectionRequest;
        }

        public new ICommunicationCollectionRequest Select(Expression<Func<Communication, Communication>> selectExpression)
        {
            return base.Select(selectExpression) as ICommunicationCollectionRequest;
        }
        
        /// <summary>
        /// The params array, sequence and single-string overloads each pass their argument
        /// unchanged to the matching base Select.
        /// </summary>
        public new ICommunicationCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ICommunicationCollectionRequest;
        }
        
        public new ICommunicationCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICommunicationCollectionRequest;
        }
        
        public new ICommunicationCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ICommunicationCollectionRequest;
        }

        public new ICommunicationCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ICommunicationCollectionRequest;
        }

        public new ICommunicationCollectionRequest Take(int value)
        {
            return base.Take(value) as ICommunicationCollectionRequest;
        }

        // Implementation Detail
        protected override ICollectionPage<Communication> CreatePage(IEnumerable<Communication> results)
        {
            // The sequence is copied into a list before the page is built, so it is enumerated
            // exactly once at this point.
            return new CommunicationCollectionPage(results.ToList());
        }
    }
}
