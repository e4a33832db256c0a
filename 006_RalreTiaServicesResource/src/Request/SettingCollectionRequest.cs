/*
 * Gives Setting queries a strongly typed fluent surface. Each query method calls the
 * QueryableEntityCollectionRequest version and casts the returned request back to
 * ISettingCollectionRequest, so chains such as Filter(...).Take(10).GetAsync() keep
 * Setting-specific types. CreatePage turns fetched results into a SettingCollectionPage, and
 * GetAsync casts the base page to ISettingCollectionPage.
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
    public class SettingCollectionRequest : QueryableEntityCollectionRequest<Core.Model.Setting>, ISettingCollectionRequest
    {
        public SettingCollectionRequest(IEntityClient client, QueryOptions options) : base(client, options)  
        {  
        }

        /// <summary>
        /// ToList materializes the results, so the page holds a fixed list rather than a sequence
        /// that is evaluated again on each read.
        /// </summary>
        protected override ICollectionPage<Core.Model.Setting> CreatePage(IEnumerable<Core.Model.Setting> results)
        {
            return new SettingCollectionPage(results.ToList());
        }

        /// <summary>
        /// These members hide the base methods rather than override them. A caller holding the base
        /// type therefore reaches the base method and gets the untyped result.
        /// </summary>
        public new ISettingCollectionRequest Filter(Expression<System.Func<Core.Model.Setting, bool>> filterExpression)  
        {  
            return base.Filter(filterExpression) as ISettingCollectionRequest;  
        }

        /// <summary>
        /// If the base page does not implement ISettingCollectionPage, the as cast returns null
        /// rather than throwing.
        /// </summary>
        public new async Task<ISettingCollectionPage> GetAsync()  
        {  
            var entities = await base.GetAsync();  
            return entities as ISettingCollectionPage;  
        }

        public async new Task<ISettingCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            var entities = await base.GetAsync(cancellationToken);
            return entities as ISettingCollectionPage;
        }

        /// <summary>
        /// The direction parameter has no default here, so every call must pass it.
        /// </summary>
        public new ISettingCollectionRequest OrderBy(Expression<System.Func< Core.Model.Setting, object>> orderByExpression, OrderByDirection direction) 
        {  
            return base.OrderBy(orderByExpression, direction) as ISettingCollectionRequest;  
        }  
  
        public new ISettingCollectionRequest Select(Expression<System.Func< Core.Model.Setting, Core.Model.Setting>> selectExpression)
        {
            return base.Select(selectExpression) as ISettingCollectionRequest;
        }

        public new ISettingCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as ISettingCollectionRequest;
        }

        public new ISettingCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ISettingCollectionRequest;
        }

        public new ISettingCollectionRequest Select(string fields)
        {
            return base.Select(fields) as ISettingCollectionRequest;
        }

        public new ISettingCollectionRequest Skip(int value)
        {
            return base.Skip(value) as ISettingCollectionRequest;
        }

        public new ISettingCollectionRequest Take(int value)
        {
            return base.Take(value) as ISettingCollectionRequest;
        }
    }
}
