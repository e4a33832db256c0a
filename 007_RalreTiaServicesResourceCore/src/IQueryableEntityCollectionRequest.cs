/*
 * Collection request with chainable query steps, each returning a queryable request. It can filter
 * by predicate, order by a property expression (ascending by default) and skip or take counts.
 * Fields can be selected by projection, by separate names, by a list or by one string.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Core
{
    public interface IQueryableEntityCollectionRequest<T> : IEntityCollectionRequest<T> where T : ModelBase, new()
    {
        IQueryableEntityCollectionRequest<T> Filter(Expression<Func<T, bool>> filterExpression);

        IQueryableEntityCollectionRequest<T> OrderBy(Expression<Func<T, object>> orderByExpression, OrderByDirection direction = OrderByDirection.Ascending);

        IQueryableEntityCollectionRequest<T> Skip(int value);

        IQueryableEntityCollectionRequest<T> Take(int value);

        IQueryableEntityCollectionRequest<T> Select(Expression<Func<T, T>> selectExpression);

        IQueryableEntityCollectionRequest<T> Select(params string[] field);

        IQueryableEntityCollectionRequest<T> Select(IEnumerable<string> fields);

        IQueryableEntityCollectionRequest<T> Select(string fields);
    }
}
