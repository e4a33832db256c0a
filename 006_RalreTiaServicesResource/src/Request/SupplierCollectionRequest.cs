/*
 * Wraps QueryableEntityCollectionRequest for Supplier so fluent query calls keep supplier-specific
 * types. Every Filter, OrderBy, Select, Skip and Take delegates to the base and casts the result
 * to ISupplierCollectionRequest. Fetching goes through the base GetAsync, whose page is cast to
 * ISupplierCollectionPage, while CreatePage packs results into a SupplierCollectionPage.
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
    public class SupplierCollectionRequest : QueryableEntityCollectionRequest<Model.Supplier>, ISupplierCollectionRequest
    {
        public SupplierCollectionRequest(IEntityClient client, QueryOptions options) : base(client, options)  
        {  
        }

        public new ISupplierCollectionRequest Filter(Expression<System.Func<Model.Supplier, bool>> filterExpression)  
        {  
            return base.Filter(filterExpression) as ISupplierCollectionRequest;  
        }

        /// <summary>
        /// The direction parameter defaults to default(OrderByDirection), so a one-argument call
        /// compiles here. The Setting and Tax requests require both arguments.
        /// </summary>
        public new ISupplierCollectionRequest OrderBy(Expression<System.Func< Model.Supplier, object>> orderByExpression, OrderByDirection direction = default(OrderByDirection)) 
        {  
            return base.OrderBy(orderByExpression, direction) as ISupplierCollectionRequest;  
        }  
  
        public new ISupplierCollectionRequest Select(Expression<System.Func< Model.Supplier, Model.Supplier>> selectExpression)
        {
            return base.Select(selectExpression) as ISupplierCollectionRequest;
        }

        /// <summary>
        /// The string overloads only forward field names to the base. How those names are parsed is
        /// left to QueryableEntityCollectionRequest.
        /// </summary>
        public new ISupplierCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ISupplierCollectionRequest;
        }

        public new ISupplierCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ISupplierCollectionRequest;
        }

        public new ISupplierCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ISupplierCollectionRequest;
        }

        public new ISupplierCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ISupplierCollectionRequest;
        }

        public new ISupplierCollectionRequest Take(int value)
        {
            return base.Take(value) as ISupplierCollectionRequest;
        }

        /// <summary>
        /// A page that is not an ISupplierCollectionPage comes back as null, because the as cast
        /// does not throw.
        /// </summary>
        public new async Task<ISupplierCollectionPage> GetAsync()  
        {  
            var entities = await base.GetAsync();  
            return entities as ISupplierCollectionPage;  
        }

        public async new Task<ISupplierCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var entities = await base.GetAsync(cancellationToken);
            return entities as ISupplierCollectionPage;
        }

        /// <summary>
        /// ToList enumerates the results once into a list, so the page does not re-run the source
        /// sequence on each read.
        /// </summary>
        protected override ICollectionPage<Model.Supplier> CreatePage(IEnumerable<Model.Supplier> results)
        {
            return new SupplierCollectionPage(results.ToList());
        }
    }
}
