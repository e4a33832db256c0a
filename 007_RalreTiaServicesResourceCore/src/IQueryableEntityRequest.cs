/*
 * Single-entity request that adds field selection by projection expression, by separate names, by
 * a list or by one string, each returning a queryable request for chaining.
 */
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Core
{
    public interface IQueryableEntityRequest<T> : IEntityRequest<T> where T : ModelBase, new()
    {
        IQueryableEntityRequest<T> Select(Expression<Func<T, T>> selectExpression);
        IQueryableEntityRequest<T> Select(params string[] field);
        IQueryableEntityRequest<T> Select(IEnumerable<string> fields);
        IQueryableEntityRequest<T> Select(string fields);
    }
}
