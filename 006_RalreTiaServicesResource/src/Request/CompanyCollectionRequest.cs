/*
 * Narrows the shared queryable collection request to Company. Each query method forwards to the
 * base class and recasts its result to ICompanyCollectionRequest so chaining stays typed. GetAsync
 * recasts the fetched page to ICompanyCollectionPage, and CreatePage builds a
 * CompanyCollectionPage from the results.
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

    public class CompanyCollectionRequest : QueryableEntityCollectionRequest<Company>,ICompanyCollectionRequest
    {
        public CompanyCollectionRequest(
            IEntityClient client, QueryOptions options) : base(client, options)
        {

        }

        /// <summary>
        /// Because this uses new, callers typed as the base class reach the base Filter instead. A
        /// base result that is not an ICompanyCollectionRequest turns into null through the as
        /// cast.
        /// </summary>
        public new ICompanyCollectionRequest Filter(Expression<Func<Company, bool>> filterExpression)
        {
            return base.Filter(filterExpression) as ICompanyCollectionRequest;
        }

        public new async Task<ICompanyCollectionPage> GetAsync()
        {
            var results = await base.GetAsync();
            // Null is returned when the page from the base is not an ICompanyCollectionPage.
            return results as ICompanyCollectionPage;
        }

        public new async Task<ICompanyCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var results = await base.GetAsync(cancellationToken);
            // Passes the token through to the base fetch and applies the same recast.
            return results as ICompanyCollectionPage;
        }

        public new ICompanyCollectionRequest OrderBy(Expression<Func<Company, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as ICompanyCollectionRequest;
        }

        public new ICompanyCollectionRequest Select(Expression<Func<Company, Company>> selectExpression)
        {
            return base.Select(selectExpression) as ICompanyCollectionRequest;
        }
        
        /// <summary>
        /// The string Select overloads each hand their argument as is to the base overload of the
        /// same shape.
        /// </summary>
        public new ICompanyCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ICompanyCollectionRequest;
        }
        
        public new ICompanyCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICompanyCollectionRequest;
        }
        
        public new ICompanyCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ICompanyCollectionRequest;
        }

        public new ICompanyCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ICompanyCollectionRequest;
        }

        public new ICompanyCollectionRequest Take(int value)
        {
            return base.Take(value) as ICompanyCollectionRequest;
        }

        // Implementation Detail
        protected override ICollectionPage<Company> CreatePage(IEnumerable<Company> results)
        {
            // ToList enumerates the results once and hands the page a concrete list.
            return new CompanyCollectionPage(results.ToList());
        }
    }
}
