using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// Collection request whose query methods record an option on this request and return it, so
    /// calls chain. Repeated OrderBy calls add sort keys; the other methods replace their option.
    /// </summary>
    public class QueryableEntityCollectionRequest<T> : EntityCollectionRequest<T>, IQueryableEntityCollectionRequest<T> where T : ModelBase, new()
    {
        public QueryableEntityCollectionRequest(IEntityClient client, QueryOptions options) : base(client, options)
        {
        }

        public IQueryableEntityCollectionRequest<T> Filter(Expression<Func<T, bool>> filterExpression)
        {
            OnAddQueryOption(QueryType.Filter, filterExpression);
            return this;
        }

        public IQueryableEntityCollectionRequest<T> OrderBy(Expression<Func<T, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending)
        {
            OnMergeQueryOption(QueryType.OrderBy, Tuple.Create(direction, orderByExpression));
            return this;
        }

        public IQueryableEntityCollectionRequest<T> Skip(int value)
        {
            OnAddQueryOption(QueryType.Skip, value);
            return this;
        }

        /// <summary>
        /// Stored as the Top option.
        /// </summary>
        public IQueryableEntityCollectionRequest<T> Take(int value)
        {
            OnAddQueryOption(QueryType.Top, value);
            return this;
        }

        public IQueryableEntityCollectionRequest<T> Select(Expression<Func<T, T>> selectExpression)
        {
            OnAddQueryOption(QueryType.Select, selectExpression);
            return this;
        }

        public IQueryableEntityCollectionRequest<T> Select(params string[] field)
        {
            return Select((IEnumerable<string>)field);
        }

        public IQueryableEntityCollectionRequest<T> Select(IEnumerable<string> fields)
        {
            return Select(string.Join(",", fields));
        }

        /// <summary>
        /// Takes a comma separated field list.
        /// </summary>
        public IQueryableEntityCollectionRequest<T> Select(string fields)
        {
            OnAddQueryOption(QueryType.Select, fields);
            return this;
        }
    }
}
