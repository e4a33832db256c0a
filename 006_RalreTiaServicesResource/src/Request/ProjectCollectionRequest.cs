/*
 * Project-typed wrapper over the generic queryable collection request. The base class holds the
 * query and executes it, and CreatePage packs the results into a ProjectCollectionPage. Each query
 * member is hidden with new to return the Project interfaces, so those narrowed signatures apply
 * only when the caller's reference is typed as this class or IProjectCollectionRequest.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Model;

	public class ProjectCollectionRequest : QueryableEntityCollectionRequest<Project>, IProjectCollectionRequest
	{
		public ProjectCollectionRequest(IEntityClient client, QueryOptions options)
			: base(client, options)
		{
		}

		protected override ICollectionPage<Project> CreatePage(IEnumerable<Project> results)
		{
			// The list is built here, so the page gets materialized results rather than the
			// sequence passed in.
			var list = results.ToList();
			return new ProjectCollectionPage(list);
		}

		/// <summary>
		/// The base result is cast with as; if it does not implement IProjectCollectionRequest the
		/// caller receives null, with no exception.
		/// </summary>
		new public IProjectCollectionRequest Filter(Expression<Func<Project, bool>> filterExpression)
		{
			return base.Filter(filterExpression) as IProjectCollectionRequest;
		}

		/// <summary>
		/// The awaited base page is cast with as, so a page that does not implement
		/// IProjectCollectionPage yields null.
		/// </summary>
		new public async Task<IProjectCollectionPage> GetAsync()
		{
			return (await base.GetAsync()) as IProjectCollectionPage;
		}

		new public async Task<IProjectCollectionPage> GetAsync(CancellationToken cancellationToken)
		{
			return (await base.GetAsync(cancellationToken)) as IProjectCollectionPage;
		}

		new public IProjectCollectionRequest OrderBy(Expression<Func<Project, object>> orderByExpression, OrderByDirection direction)
		{
			return base.OrderBy(orderByExpression, direction) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Select(Expression<Func<Project, Project>> selectExpression)
		{
			return base.Select(selectExpression) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Select(params string[] field)
		{
			return base.Select(field) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Select(IEnumerable<string> fields)
		{
			return base.Select(fields) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Select(string fields)
		{
			return base.Select(fields) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Skip(int value)
		{
			return base.Skip(value) as IProjectCollectionRequest;
		}

		new public IProjectCollectionRequest Take(int value)
		{
			return base.Take(value) as IProjectCollectionRequest;
		}
	}
}
