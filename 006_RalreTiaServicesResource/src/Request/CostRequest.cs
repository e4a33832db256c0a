/*
 * Request for a single cost that keeps the generic queryable behaviour and re-exposes the four
 * Select overloads with ICostRequest as the return type, so field selection can be chained.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace RalreTia.Services.Resource.Request
{
    public class CostRequest : QueryableEntityRequest<Cost>, ICostRequest
    {
        public CostRequest(string identifier, IEntityClient client, QueryOptions options) : base(identifier, client, options)
        {
        }

        public new ICostRequest Select(Expression<Func<Cost, Cost>> selectExpression)
        {
            // The "as" cast returns null when the base result is not an ICostRequest, so callers
            // get null instead of an exception.
            return base.Select(selectExpression) as ICostRequest;
        }

        public new ICostRequest Select(params string[] field)
        {
            return base.Select(field) as ICostRequest;
        }

        public new ICostRequest Select(string fields)
        {
            return base.Select(fields) as ICostRequest;
        }

        public new ICostRequest Select(IEnumerable<string> fields)
        {
            return base.Select(fields) as ICostRequest;
        }
    }
}
