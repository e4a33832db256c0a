/*
 * Supplies the Tax-typed query chain over QueryableEntityCollectionRequest. Each query method
 * forwards to the base and recasts the result to ITaxCollectionRequest, so the static type stays
 * Tax-specific along the chain. CreatePage builds a TaxCollectionPage from fetched results, and
 * GetAsync recasts the base page to ITaxCollectionPage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class TaxCollectionRequest : QueryableEntityCollectionRequest<Model.Tax>, ITaxCollectionRequest
    {
        public TaxCollectionRequest(IEntityClient client, QueryOptions options) : base(client, options)  
        {  
        }

        protected override ICollectionPage<Model.Tax> CreatePage(IEnumerable<Model.Tax> results)
        {
            return new TaxCollectionPage(results.ToList());
        }

        /// <summary>
        /// If base.Filter returns an object that does not implement ITaxCollectionRequest, the as
        /// cast yields null. The next chained call then throws NullReferenceException.
        /// </summary>
        public new ITaxCollectionRequest Filter(Expression<System.Func<Model.Tax, bool>> filterExpression)  
        {  
            return base.Filter(filterExpression) as ITaxCollectionRequest;  
        }

        public new async Task<ITaxCollectionPage> GetAsync()  
        {  
            var entities = await base.GetAsync();  
            return entities as ITaxCollectionPage;  
        }

        /// <summary>
        /// This overload uses the same null-on-mismatch cast as the one above, passing the token
        /// straight to the base.
        /// </summary>
        public async new Task<ITaxCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var entities = await base.GetAsync(cancellationToken);
            return entities as ITaxCollectionPage;
        }

        /// <summary>
        /// Unlike the Supplier request, direction has no default value here, so every call must
        /// name it.
        /// </summary>
        public new ITaxCollectionRequest OrderBy(Expression<System.Func< Model.Tax, object>> orderByExpression, OrderByDirection direction) 
        {  
            return base.OrderBy(orderByExpression, direction) as ITaxCollectionRequest;  
        }  
  
        public new ITaxCollectionRequest Select(Expression<System.Func< Model.Tax, Model.Tax>> selectExpression)
        {
            return base.Select(selectExpression) as ITaxCollectionRequest;
        }

        public new ITaxCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ITaxCollectionRequest;
        }

        public new ITaxCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ITaxCollectionRequest;
        }

        public new ITaxCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ITaxCollectionRequest;
        }

        /// <summary>
        /// Skip and Take pass the count through without checking it, so zero or negative values
        /// reach the base unchanged.
        /// </summary>
        public new ITaxCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ITaxCollectionRequest;
        }

        public new ITaxCollectionRequest Take(int value)
        {
            return base.Take(value) as ITaxCollectionRequest;
        }
    }
}
