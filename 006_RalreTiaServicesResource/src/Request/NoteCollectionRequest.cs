/*
 * Note-typed wrapper over the generic queryable collection request. The base class holds the query
 * options and runs the fetch. This class supplies CreatePage to wrap results in a
 * NoteCollectionPage, and hides each fluent and fetch member with a version that returns the Note
 * interfaces. The members use new rather than override, so a caller holding the base type gets the
 * base signatures; only a reference typed as this class or INoteCollectionRequest sees the
 * narrowed ones.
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

    public class NoteCollectionRequest : QueryableEntityCollectionRequest<Note>, INoteCollectionRequest
    {
        public NoteCollectionRequest(IEntityClient client, QueryOptions options)
            : base(client, options)
        {
        }

        protected override ICollectionPage<Note> CreatePage(IEnumerable<Note> results)
        {
            // The results are copied into a list here, so the page holds a concrete list rather
            // than the incoming sequence.
            var list = results.ToList();
            return new NoteCollectionPage(list);
        }

        /// <summary>
        /// Each builder member casts the base result with as, so an object that does not implement
        /// INoteCollectionRequest reaches the caller as null rather than raising an exception.
        /// </summary>
        new public INoteCollectionRequest Filter(Expression<Func<Note, bool>> filterExpression)
        {
            return base.Filter(filterExpression) as INoteCollectionRequest;
        }

        /// <summary>
        /// The awaited page is cast the same way: a page that does not implement
        /// INoteCollectionPage comes back as null.
        /// </summary>
        new public async Task<INoteCollectionPage> GetAsync()
        {
            return (await base.GetAsync()) as INoteCollectionPage;
        }

        new public async Task<INoteCollectionPage> GetAsync(CancellationToken cancellationToken)
        {
            return (await base.GetAsync(cancellationToken)) as INoteCollectionPage;
        }

        new public INoteCollectionRequest OrderBy(Expression<Func<Note, object>> orderByExpression, OrderByDirection direction)
        {
            return base.OrderBy(orderByExpression, direction) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Select(Expression<Func<Note, Note>> selectExpression)
        {
            return base.Select(selectExpression) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Select(params string[] field)
        {
            return base.Select(field) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Select(string fields)
        {
            return base.Select(fields) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Skip(int value)
        {
            return base.Skip(value) as INoteCollectionRequest;
        }

        new public INoteCollectionRequest Take(int value)
        {
            return base.Take(value) as INoteCollectionRequest;
        }
    }
}
