/*
 * Base for request objects that hold a client and a mutable set of query options. Derived requests
 * record options through two protected helpers: one sets a key once, the other merges several
 * values under one key into a list.
 */
using System;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Core
{
    public abstract class BaseRequest : IBaseRequest
    {
        public BaseRequest(IBaseClient client) : this(client, null)
        {
        }

        public BaseRequest(IBaseClient client, QueryOptions options)
        {
            // A missing client is rejected up front, and null options fall back to an empty set,
            // so QueryOptions is never null.
            Client = client ?? throw new ArgumentNullException(nameof(client));
            QueryOptions = options != null ? options : new QueryOptions();
        }

        protected IBaseClient Client { get; private set; }

        public QueryOptions QueryOptions { get; private set; }

        protected void OnAddQueryOption<U>(QueryType key, U value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            QueryOptions.Add(key, value);
        }

        protected void OnMergeQueryOption<U>(QueryType key, U value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // An existing list gets the value appended, and a single stored U becomes a two-item
            // list (5 then 7 gives [5, 7]); any other stored type throws.
            if (QueryOptions.TryGetValue(key, out object queryValue))
            {
                if (queryValue is IEnumerable<U>)
                {
                    ((IList<U>)queryValue).Add(value);
                }
                else if (queryValue is U)
                {
                    QueryOptions[key] = new List<U> { (U)queryValue, value };
                }
                else
                {
                    throw new InvalidCastException();
                }
            }
            else
            {
                OnAddQueryOption(key, new List<U> { value });
            }
        }
    }
}
